// Stand-in for Managed DirectX's Microsoft.DirectX.AudioVideoPlayback, which drives a sound
// device and is not rebuilt here. It makes no sound: a clock in seconds runs while the file
// "plays", and Ending is raised when it reaches the file's duration, read through in_mp3_wrapper.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Microsoft.DirectX.AudioVideoPlayback
{
    public enum StateFlags { Stopped = 0, Paused = 1, Running = 2 }

    public class Audio
    {
        [DllImport("in_mp3_wrapper.dll")]
        private static extern string getMP3Info(string filename, string metadata);

        public event EventHandler Ending;

        private readonly Stopwatch _clock = new Stopwatch();
        private readonly Timer _endCheck;
        private double _start;
        private double _duration;
        private StateFlags _state = StateFlags.Stopped;

        public Audio(string fileName, bool autoRun)
        {
            Open(fileName, autoRun);
            _endCheck = new Timer(CheckEnd, null, 100, 100);
        }

        public void Open(string fileName, bool autoRun)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException("File not found", fileName);
            string length = getMP3Info(fileName, "Length");
            if (length == "")
                throw new InvalidDataException(fileName + " is not an audio file");
            Stop();
            _duration = int.Parse(length) / 1000.0;
            if (autoRun)
                Play();
        }

        public StateFlags State
        {
            get { return _state; }
        }

        public double CurrentPosition
        {
            get { return _start + _clock.Elapsed.TotalSeconds; }
            set
            {
                _start = value;
                if (_state == StateFlags.Running)
                    _clock.Restart();
                else
                    _clock.Reset();
            }
        }

        public void Play()
        {
            _state = StateFlags.Running;
            _clock.Start();
        }

        public void Pause()
        {
            _state = StateFlags.Paused;
            _clock.Stop();
        }

        public void Stop()
        {
            _state = StateFlags.Stopped;
            _clock.Reset();
            _start = 0;
        }

        private void CheckEnd(object state)
        {
            if (!Monitor.TryEnter(_clock))
                return;
            try
            {
                if (_state == StateFlags.Running && CurrentPosition >= _duration)
                {
                    Stop();
                    if (Ending != null)
                        Ending(this, EventArgs.Empty);
                }
            }
            finally
            {
                Monitor.Exit(_clock);
            }
        }
    }
}
