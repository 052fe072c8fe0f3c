// Stand-in for JH.CommBase, a serial-line library that can't be had here. It opens the port's
// device file as a stream (Mono's SerialPort can't open a pseudo-terminal), sends one command a
// line ending in a carriage return, and reads the replies line by line on a reader thread.
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace JH.CommBase
{
    public class CommPortException : Exception
    {
        public CommPortException(string message) : base(message)
        {
        }
    }

    public abstract class CommLine : IDisposable
    {
        private const int ReplyTimeout = 3000;

        private FileStream _input;
        private FileStream _output;
        private readonly object _replyLock = new object();
        private bool _awaitingReply;
        private string _reply;

        /// <summary>
        /// The device file of the serial port.
        /// </summary>
        protected abstract string PortName { get; }

        public bool Online
        {
            get { return _output != null; }
        }

        public bool Open()
        {
            Close();
            try
            {
                _input = new FileStream(PortName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
                _output = new FileStream(PortName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            }
            catch (Exception e)
            {
                Close();
                throw new CommPortException("Can't open " + PortName + ": " + e.Message);
            }
            Thread reader = new Thread(ReadLines);
            reader.IsBackground = true;
            reader.Start(_input);
            return true;
        }

        public void Close()
        {
            FileStream input = _input, output = _output;
            _input = null;
            _output = null;
            if (output != null)
                output.Dispose();
            if (input != null)
                input.Dispose();
        }

        public void Send(string command)
        {
            FileStream output = _output;
            if (output == null)
                throw new CommPortException("Port not open");
            try
            {
                byte[] line = Encoding.UTF8.GetBytes(command + "\r");
                output.Write(line, 0, line.Length);
                output.Flush();
            }
            catch (Exception e)
            {
                Close();
                throw new CommPortException(e.Message);
            }
        }

        public void Flush()
        {
            FileStream output = _output;
            if (output != null)
                output.Flush();
        }

        public void Sleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// Sends a command and returns the first line that comes back.
        /// </summary>
        public string Transact(string command)
        {
            lock (_replyLock)
            {
                _reply = null;
                _awaitingReply = true;
                try
                {
                    Send(command);
                    if (!Monitor.Wait(_replyLock, ReplyTimeout))
                        throw new CommPortException("No reply to " + command);
                    return _reply;
                }
                finally
                {
                    _awaitingReply = false;
                }
            }
        }

        /// <summary>
        /// Called on the reader thread for each line that no Transact is waiting for.
        /// </summary>
        protected virtual void OnRxLine(string line)
        {
        }

        private void ReadLines(object stream)
        {
            FileStream input = (FileStream)stream;
            StringBuilder line = new StringBuilder();
            byte[] buffer = new byte[256];
            try
            {
                int count;
                while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    foreach (char c in Encoding.UTF8.GetString(buffer, 0, count))
                    {
                        if (c != '\r' && c != '\n')
                        {
                            line.Append(c);
                        }
                        else if (line.Length > 0)
                        {
                            Receive(line.ToString());
                            line.Length = 0;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // The other end went away: the port counts as closed until it is opened again.
            if (_input == input)
                Close();
        }

        private void Receive(string line)
        {
            lock (_replyLock)
            {
                if (_awaitingReply && _reply == null)
                {
                    _reply = line;
                    Monitor.Pulse(_replyLock);
                    return;
                }
            }
            OnRxLine(line);
        }

        public void Dispose()
        {
            Close();
        }
    }
}
