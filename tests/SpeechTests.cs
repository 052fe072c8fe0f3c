/*
 * Tests the speech plug-in that Harness.Plugin finds. What the plug-in speaks is read from
 * Harness.Output, where Expect waits for a given line. Phrases are fed in by writing them to
 * Harness.Microphone, and a handler added by reflection to the engine's SpeechPhraseRecognized
 * event collects what is recognized in heard. Settings a test turns off are turned back on before
 * it ends, because the plug-in and the player are shared with other tests.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SoundBox.NET.Plugins;
using Xunit;

namespace SoundBox.NET.Tests
{
    public class SpeechTests
    {
        private readonly DirectXMediaPlayer player = Harness.Player;
        private readonly IPlugin speech = Harness.Plugin("Speech Plugin");
        private readonly Lines said = Harness.Output;

        /// <summary>
        /// xUnit creates a new instance for each test, so heard only collects phrases said during
        /// that test.
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentQueue<string> heard = new System.Collections.Concurrent.ConcurrentQueue<string>();

        /// <summary>
        /// Speaks into the microphone; what the plug-in's engine recognizes is kept in heard.
        /// </summary>
        private void Say(string phrase)
        {
            // Message boxes left from earlier steps are drained, so a later Assert.Empty sees only
            // boxes raised after this phrase.
            while (Harness.MessageBoxes.TryDequeue(out _)) { }
            object engine = speech.GetType().GetMethod("GetSpeechEngine").Invoke(speech, null);
            System.Reflection.EventInfo recognized = engine.GetType().GetEvent("SpeechPhraseRecognized");
            Action<string> hear = heard.Enqueue;
            // Building the handler from the same target and method each time gives an equal
            // delegate, which is what lets RemoveEventHandler take off an earlier subscription.
            Delegate handler = Delegate.CreateDelegate(recognized.EventHandlerType, hear.Target, hear.Method);
            // Taken off first, so that saying several phrases to one engine subscribes it once.
            recognized.RemoveEventHandler(engine, handler);
            recognized.AddEventHandler(engine, handler);
            Harness.Microphone.WriteLine(phrase);
        }

        private bool Recognized(string phrase, int milliseconds = 10000)
        {
            // Polls heard until the phrase arrives or the time runs out.
            return Harness.WaitFor(() => heard.Contains(phrase), milliseconds);
        }

        [Fact]
        public void ALibraryRefreshIsAnnounced()
        {
            said.Clear();
            Harness.Refresh(Harness.MakeLibrary(), false);

            // Both the start and the end of the refresh are spoken, and the end includes the
            // status text.
            Assert.True(said.Expect("Library refresh started."));
            Assert.True(said.Expect("Library refresh completed. 3 playlists, 6 songs"));
        }

        [Fact]
        public void SongsPlaylistsAndLibraryChangesAreAnnouncedWhileTheirSettingIsTrue()
        {
            Harness.Refresh(Harness.MakeLibrary(), false);
            Playlist blue = player.Playlists.Single(p => p.Title == "Blue");
            // With playlist announcements on, the first song's title and then "Playlist started"
            // are spoken.
            speech.Settings["On Playlist Start"] = "True";
            said.Clear();

            player.PlayPlaylist(blue);
            Assert.True(said.Expect("Morning"));
            Assert.True(said.Expect("Playlist started"));
            player.Stop();
            player.RemovePlaylistFromLibrary(blue);
            Assert.True(said.Expect("Blue removed."));
            player.AddPlaylistToLibrary(ref blue, true);
            Assert.True(said.Expect("Blue added."));

            // Once both settings are "False", neither the removal nor the start of Noon may be
            // spoken; the short waits bound how long the test looks.
            speech.Settings["On Playlist Added-Removed"] = "False";
            speech.Settings["On Song Start"] = "False";
            player.Play(blue.Songs[1]);
            player.RemovePlaylistFromLibrary(blue);
            Assert.False(said.Expect("Blue removed.", 1000));
            Assert.False(said.Expect("Noon", 100));
            speech.Settings["On Playlist Added-Removed"] = "True";
            speech.Settings["On Song Start"] = "True";
            player.Stop();
        }

        [Fact]
        public void SayingNextPlaysTheNextSongAndPausePausesThenResumes()
        {
            Harness.Refresh(Harness.MakeLibrary(), false);
            player.Play(player.Songs[0]);
            // The count is taken first so that a start caused by "next" can be detected.
            int started = Harness.Started.Count;

            Say("next");
            Assert.True(Recognized("next"));
            Assert.True(Harness.WaitFor(() => Harness.Started.Count > started));
            // A recognized command must not raise any message box.
            Assert.Empty(Harness.MessageBoxes);
            Say("pause");
            Assert.True(Harness.WaitFor(() => player.GetCurrentState() == DirectXMediaPlayer.PlayerState.Paused));
            Say("pause");
            Assert.True(Harness.WaitFor(() => player.GetCurrentState() == DirectXMediaPlayer.PlayerState.Running));
            player.Stop();
        }

        [Fact]
        public void OnlyTheGrammarsWordsAreHeardAndNothingWhileRecognitionIsOff()
        {
            object engine = speech.GetType().GetMethod("GetSpeechEngine").Invoke(speech, null);
            var enable = engine.GetType().GetMethod("EnableRecognition");

            // A word outside the grammar isn't recognized, and with recognition turned off even
            // "next" isn't heard.
            Say("hello");
            Assert.False(Recognized("hello", 1000));
            enable.Invoke(engine, new object[] { false });
            Say("next");
            Assert.False(Recognized("next", 1000));
            enable.Invoke(engine, new object[] { true });
        }

        [Fact]
        public void TheSettingsDialogListsVoicesTestsOneAndSavesOnOK()
        {
            // The plug-in's SettingsForm is created by reflection, with the plug-in passed to its
            // constructor.
            Form dialog = (Form)Activator.CreateInstance(speech.GetType().Assembly.GetType(speech.GetType().Namespace + ".SettingsForm"), speech);
            dialog.Show();
            ComboBox voices = (ComboBox)Harness.Field(dialog, "cboVoices");
            Assert.Contains("English_(America)", voices.Items.Cast<object>().Select(v => v.ToString()));
            voices.SelectedItem = "English_(America)";
            ((NumericUpDown)Harness.Field(dialog, "nbrRate")).Value = 3;
            ((CheckBox)Harness.Field(dialog, "chkEnableVoiceCommands")).Checked = false;
            said.Clear();

            ((Button)Harness.Field(dialog, "cmdTest")).PerformClick();
            Assert.True(said.Expect("Hello, I am English_(America). This is a test."));
            Harness.Refresh(Harness.MakeLibrary(), false);
            ((Button)Harness.Field(dialog, "cmdOK")).PerformClick();

            // OK writes the dialog's values into speech.Settings, including the voice, a speed of
            // "3" and voice commands turned off, which is why "next" goes unheard below.
            Assert.Equal("English_(America)", speech.Settings["Voice Name"]);
            said.Clear();
            player.Play(player.Songs.Single(s => s.Title == "Leaf"));
            Assert.True(said.Expect("Leaf"));
            // Waiting a further second checks that Leaf was announced only once.
            Assert.False(said.Expect("Leaf", 1000), "the song was announced twice");
            player.Stop();
            Assert.Equal("3", speech.Settings["Voice Speed"]);
            Say("next");
            Assert.False(Recognized("next", 1000));
            // Voice commands are turned back on and Initialize is called, so later tests can speak
            // commands again.
            speech.Settings["Voice Commands Enabled"] = "True";
            speech.Initialize();
        }
    }
}
