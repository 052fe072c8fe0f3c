/*
 * Holds the state that every test class shares, built lazily on first use. The player singleton
 * comes with its events subscribed. Loading the plug-ins first redirects the console, starts the
 * socat phone and writes PluginSettings.xml, so the plug-ins find the phone's port. Test libraries
 * are real MP3 files, made by writing silent WAVs and encoding them with lame. Lines turns text
 * written to the console into a queue of whole lines: tests take program output from it, and the
 * speech microphone reads input from it. Phone reads the plug-in's bytes into lines, answers AT
 * itself, and lets tests send lines and wait for replies.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SoundBox.NET.Plugins;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SoundBox.NET.Tests
{
    /// <summary>
    /// What the tests share: the player singleton with every event subscribed, a library of
    /// generated MP3s, the plug-ins loaded once from bin/Plugins, and a message box closer.
    /// </summary>
    static class Harness
    {
        /// <summary>
        /// Three folders up from the folder of the test assembly.
        /// </summary>
        public static readonly string RepoRoot = Path.GetFullPath(Path.Combine(
            Path.GetDirectoryName(typeof(Harness).Assembly.Location), "..", "..", ".."));
        /// <summary>
        /// The process id in the name keeps the files of separate test runs apart.
        /// </summary>
        public static readonly string Work = Path.Combine(Path.GetTempPath(), "soundbox-tests-" + Process.GetCurrentProcess().Id);
        /// <summary>
        /// Texts of the message boxes that were closed, in the order they were closed.
        /// </summary>
        public static readonly ConcurrentQueue<string> MessageBoxes = new ConcurrentQueue<string>();
        /// <summary>
        /// Guarded by a lock on itself, since songs are added from the player's SongStarted event.
        /// </summary>
        public static readonly List<Song> Started = new List<Song>();
        /// <summary>
        /// One summary for each completed refresh, which Refresh takes.
        /// </summary>
        public static readonly BlockingCollection<string> Refreshes = new BlockingCollection<string>();
        private static DirectXMediaPlayer _player;
        private static PluginManager _plugins;
        private static Phone _phone;

        public static DirectXMediaPlayer Player
        {
            get
            {
                if (_player == null)
                {
                    _player = DirectXMediaPlayer.GetInstance();
                    _player.SongStarted += song => { lock (Started) Started.Add(song); };
                    _player.TrackPositionChanged += (position, text) => { };
                    _player.PlaylistStarted += () => { };
                    _player.PlaylistAdded += playlist => { };
                    _player.PlaylistRemoved += playlist => { };
                    _player.LibraryRefreshBegin += count => { };
                    _player.LibraryRefreshProgress += title => { };
                    _player.LibraryRefreshCompleted += info => Refreshes.Add(info);
                    // Started together with the player, once, and it runs for the rest of the test
                    // process.
                    new Thread(CloseMessageBoxes) { IsBackground = true }.Start();
                }
                return _player;
            }
        }

        /// <summary>
        /// A fresh library folder: Blue (3 songs), Red (2 songs), Green (1 song), 1 to 2 seconds long.
        /// </summary>
        public static string MakeLibrary()
        {
            // Six hex digits of a new GUID keep each library in its own folder, so a refresh sees
            // only its six files.
            string root = Path.Combine(Work, "library-" + Guid.NewGuid().ToString("N").Substring(0, 6));
            Mp3(Path.Combine(root, "Blue", "01 Morning.mp3"), "Morning", "The Blues", 1);
            Mp3(Path.Combine(root, "Blue", "02 Noon.mp3"), "Noon", "The Blues", 2);
            Mp3(Path.Combine(root, "Blue", "03 Night.mp3"), "Night", "The Blues", 3);
            Mp3(Path.Combine(root, "Red", "01 Fire.mp3"), "Fire", "Red Band", 1);
            Mp3(Path.Combine(root, "Red", "02 Ember.mp3"), "Ember", "Red Band", 2);
            Mp3(Path.Combine(root, "Green", "01 Leaf.mp3"), "Leaf", "Greens", 1);
            return root;
        }

        public static void Mp3(string path, string title, string artist, int track)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string wave = path + ".wav";
            // Odd tracks get 16000 samples, 2 s at 8000 Hz, and even tracks get 8000, 1 s: track 1
            // gives 8000 × (1 + 1).
            int samples = 8000 * (1 + track % 2);
            using (BinaryWriter w = new BinaryWriter(File.Create(wave)))
            {
                // A 44-byte PCM WAV header for mono, 8000 Hz, 16-bit sound at 16000 bytes a
                // second. The RIFF size counts the 36 header bytes after it plus the data, which
                // is all zero, that is silence.
                w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + samples * 2);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt ")); w.Write(16); w.Write((short)1); w.Write((short)1);
                w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data")); w.Write(samples * 2); w.Write(new byte[samples * 2]);
            }
            // lame encodes at 32 kbit/s and writes the title, artist and track number as tags; the
            // tests find songs by these titles.
            Run("lame", "--quiet -b 32 --tt \"" + title + "\" --ta \"" + artist + "\" --tn " + track + " \"" + wave + "\" \"" + path + "\"");
            File.Delete(wave);
        }

        public static string Run(string program, string arguments)
        {
            // Only standard output is redirected, so what the program writes to standard error
            // goes straight through.
            ProcessStartInfo start = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(start))
            {
                // All output is read before WaitForExit, so a full pipe can't stall the child
                // while it is waited on.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// Points the player at the folder, refreshes it and returns the refresh summary.
        /// </summary>
        public static string Refresh(string root, bool updateOnly)
        {
            // Stopped first, so no song of the old library goes on playing during the refresh.
            Player.Stop();
            Player.LibraryRootFolder = root;
            // Summaries left by earlier refreshes are drained, so the one taken below belongs to
            // this refresh.
            while (Refreshes.TryTake(out _)) { }
            Player.RefreshLibrary(updateOnly);
            string info;
            // A refresh that reports nothing within 20 s fails the test.
            Assert.True(Refreshes.TryTake(out info, 20000), "the refresh did not complete");
            return info;
        }

        public static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            Stopwatch clock = Stopwatch.StartNew();
            // The condition is checked at once, then every 50 ms; after the time limit it returns
            // false without a last check.
            while (!condition())
            {
                if (clock.ElapsedMilliseconds > milliseconds)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }

        public static Song LastStarted()
        {
            // Null until a song has started.
            lock (Started)
                return Started.Count == 0 ? null : Started[Started.Count - 1];
        }

        /// <summary>
        /// The plug-ins as the program loads them, once: PluginSettings.xml beside the running
        /// program names the phone's pseudo-terminal as the Bluetooth plug-in's port.
        /// </summary>
        public static PluginManager Plugins
        {
            get
            {
                if (_plugins == null)
                {
                    // Reading Player makes the singleton, its handlers and the message-box closer
                    // exist before any plug-in loads.
                    Player.ToString();
                    // The console is switched before loading, so plug-ins that write output or
                    // read input use these Lines, the speech microphone included.
                    Console.SetOut(Output);
                    Console.SetIn(Microphone.Reader());
                    // The phone comes before the settings file, because its Port path goes into
                    // that file.
                    _phone = new Phone();
                    // The Bluetooth plug-in gets the phone's port and a reconnect interval of 1.0
                    // minute, and the speech plug-in speaks when a song starts.
                    File.WriteAllText(SettingsFile, "<Plugins><BluetoothPlugin.dll>" +
                        "<Setting name=\"COM Port\" value=\"" + _phone.Port + "\" />" +
                        "<Setting name=\"Reconnect Interval\" value=\"1.0\" /></BluetoothPlugin.dll>" +
                        "<SpeechPlugin.dll><Setting name=\"On Song Start\" value=\"True\" /></SpeechPlugin.dll></Plugins>");
                    _plugins = new PluginManager();
                    // Loaded only after the file is written, so the plug-ins read these settings.
                    _plugins.LoadPlugins(Path.Combine(RepoRoot, "bin", "Plugins"));
                }
                return _plugins;
            }
        }

        public static Phone Phone
        {
            // Reading Plugins first creates the phone; the getter never gives null, so this
            // returns _phone.
            get { return Plugins == null ? null : _phone; }
        }

        /// <summary>
        /// The lines the program writes on standard output, such as the phrases it speaks.
        /// </summary>
        public static readonly Lines Output = new Lines();

        /// <summary>
        /// The program's standard input, where the speech stand-in's microphone listens.
        /// </summary>
        public static readonly Lines Microphone = new Lines();

        public static IPlugin Plugin(string name)
        {
            // Single throws unless exactly one plug-in reports that name.
            return Plugins.GetPluginList().Single(p => p.Instance.GetPluginName() == name).Instance;
        }

        public static string SettingsFile
        {
            get { return Path.Combine(Application.StartupPath, "PluginSettings.xml"); }
        }

        public static object Field(object target, string name)
        {
            // GetField finds only the private fields declared on the object's own type, not those
            // of its base types; a missing name makes GetValue throw.
            return target.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance).GetValue(target);
        }

        private static void CloseMessageBoxes()
        {
            while (true)
            {
                // Every 100 ms the open forms are copied into an array first, so closing one does
                // not change the collection being looped over.
                Thread.Sleep(100);
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (form.GetType().Name.Contains("MessageBox") && form.Visible)
                    {
                        // frmBigMessageBox keeps its text in a text box, and the other message-box
                        // forms keep theirs in a msgbox_text field.
                        MessageBoxes.Enqueue(form is frmBigMessageBox ? ((TextBox)Field(form, "txtMessage")).Text : (string)Field(form, "msgbox_text"));
                        // BeginInvoke runs Close on the thread that owns the form, not on this
                        // one.
                        form.BeginInvoke(new MethodInvoker(form.Close));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lines written to it can be taken in turn, or read back as standard input.
    /// </summary>
    class Lines : TextWriter
    {
        /// <summary>
        /// Whole lines wait here, and _line holds the line still being written.
        /// </summary>
        private readonly BlockingCollection<string> _lines = new BlockingCollection<string>();
        private readonly StringBuilder _line = new StringBuilder();

        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        /// <summary>
        /// Only Write(char) is overridden, and TextWriter's other Write methods come down to it one
        /// character at a time.
        /// </summary>
        public override void Write(char value)
        {
            lock (_line)
            {
                // \n ends a line and \r is dropped, so \n and \r\n endings give the same line;
                // text with no final \n stays in _line.
                if (value == '\n')
                {
                    _lines.Add(_line.ToString());
                    _line.Length = 0;
                }
                else if (value != '\r')
                {
                    _line.Append(value);
                }
            }
        }

        /// <summary>
        /// Waits for the line, skipping the others; false when it doesn't come.
        /// </summary>
        public bool Expect(string line, int milliseconds = 10000)
        {
            string next;
            // Every line taken is used up, whether it matches or not. The wait restarts for each
            // line, so a run of other lines can keep it waiting longer than milliseconds.
            while (_lines.TryTake(out next, milliseconds))
            {
                if (next == line)
                    return true;
            }
            return false;
        }

        public void Clear()
        {
            while (_lines.TryTake(out _)) { }
        }

        public TextReader Reader()
        {
            // The reader takes from the same queue, so lines written here come back as input, and
            // Expect or Clear compete with it for them.
            return new LineReader(_lines);
        }

        private class LineReader : TextReader
        {
            private readonly BlockingCollection<string> _lines;

            public LineReader(BlockingCollection<string> lines)
            {
                _lines = lines;
            }

            public override string ReadLine()
            {
                // Take blocks until a line is written and never gives null, so a ReadLine loop
                // never ends.
                return _lines.Take();
            }
        }
    }

    /// <summary>
    /// The phone's end of a socat pseudo-terminal pair: it answers AT with OK and keeps the other
    /// lines the plug-in sends.
    /// </summary>
    class Phone
    {
        /// <summary>
        /// The plug-in's end of the pair, the one named in the settings file.
        /// </summary>
        public readonly string Port = Path.Combine(Harness.Work, "radiobox");
        public readonly BlockingCollection<string> Received = new BlockingCollection<string>();
        public readonly ConcurrentQueue<string> All = new ConcurrentQueue<string>();
        private readonly FileStream _output;

        public Phone()
        {
            Directory.CreateDirectory(Harness.Work);
            string phone = Path.Combine(Harness.Work, "phone");
            // socat links two raw pseudo-terminals with echo off, so bytes written at one link
            // come out at the other.
            Process socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + phone + " pty,raw,echo=0,link=" + Port) { UseShellExecute = false });
            // socat is killed when the test process exits.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => socat.Kill();
            Harness.WaitFor(() => File.Exists(phone) && File.Exists(Port));
            // A buffer size of 1 turns off FileStream's buffering, so each byte is read as soon as
            // it arrives.
            FileStream input = new FileStream(phone, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            _output = new FileStream(phone, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            new Thread(() => Read(input)) { IsBackground = true }.Start();
        }

        public void Send(string line)
        {
            // Each line is framed in CR LF on both sides.
            byte[] bytes = Encoding.UTF8.GetBytes("\r\n" + line + "\r\n");
            _output.Write(bytes, 0, bytes.Length);
            _output.Flush();
        }

        /// <summary>
        /// The next line the plug-in sends that starts with the prefix; other lines are skipped.
        /// </summary>
        public string Next(string prefix)
        {
            string line;
            // Each TryTake waits up to 10 s; null when no line with the prefix comes.
            while (Received.TryTake(out line, 10000))
            {
                if (line.StartsWith(prefix))
                    return line;
            }
            return null;
        }

        public void Clear()
        {
            while (Received.TryTake(out _)) { }
        }

        /// <summary>
        /// Sends a line and returns the reply that starts with the prefix.
        /// </summary>
        public string Answer(string line, string prefix = "AT*EASM")
        {
            // Cleared first, so a reply to an earlier line can't be taken as the answer to this
            // one.
            Clear();
            Send(line);
            return Next(prefix);
        }

        private void Read(FileStream input)
        {
            StringBuilder line = new StringBuilder();
            int b;
            // Only \r ends a line; every other byte, \n included, is kept as one char.
            while ((b = input.ReadByte()) >= 0)
            {
                if (b != '\r')
                {
                    line.Append((char)b);
                    continue;
                }
                string text = line.ToString();
                line.Length = 0;
                All.Enqueue(text);
                // A bare AT is answered with OK at once; it goes into All but not into Received.
                if (text == "AT")
                    Send("OK");
                else
                    Received.Add(text);
            }
        }
    }
}
