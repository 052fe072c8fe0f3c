/*
 * Drives the Alarm Clock plug-in that Harness loads once. Each test writes the plug-in's settings,
 * calls Initialize, shortens its private timer through reflection, and then watches
 * Harness.Started for songs the alarm starts. The time written comes from DateTime.Now, so whether
 * the alarm fires depends on the hour and minute of the run. The last test loads only the alarm's
 * DLL into a PluginManager of its own, fills the settings dialog and presses OK. It then disposes
 * that manager and loads a new one, which reads the values back from the file the first one wrote,
 * and the shared file is restored afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SoundBox.NET.Plugins;
using Xunit;

namespace SoundBox.NET.Tests
{
    public class AlarmTests
    {
        private readonly DirectXMediaPlayer player = Harness.Player;
        private readonly IPlugin alarm = Harness.Plugin("Alarm Clock");

        /// <summary>
        /// Sets the alarm to the given time and lets its own timer tick every 100 ms.
        /// </summary>
        private System.Timers.Timer SetAlarm(DateTime time, string active)
        {
            alarm.Settings["Hour"] = time.Hour.ToString();
            alarm.Settings["Minutes"] = time.Minute.ToString();
            alarm.Settings["Active"] = active;
            alarm.Settings["Action"] = "Play Playlist";
            alarm.Settings["Playlist"] = "Red";
            alarm.Settings["Wav File"] = "";
            alarm.Initialize();
            // The timer is read from the private _alarmTimer field after Initialize, so the
            // interval is set on the timer Initialize left in place.
            System.Timers.Timer timer = (System.Timers.Timer)Harness.Field(alarm, "_alarmTimer");
            timer.Interval = 100;
            return timer;
        }

        [Fact]
        public void AtTheSetMinuteTheAlarmPlaysTheChosenPlaylist()
        {
            Harness.Refresh(Harness.MakeLibrary(), false);
            // Past second 55 the minute could turn before a tick compares it. Sleeping 5 s moves
            // into the next minute, which SetAlarm then reads from DateTime.Now.
            if (DateTime.Now.Second > 55)
                Thread.Sleep(5000);

            // Cleared under the same lock the SongStarted handler takes, so LastStarted can only
            // give a song started after this point.
            lock (Harness.Started) Harness.Started.Clear();
            SetAlarm(DateTime.Now, "True");

            // Fire is track 01 of Red in MakeLibrary, so the playlist is expected to start from
            // its first song.
            Assert.True(Harness.WaitFor(() => Harness.LastStarted() != null && Harness.LastStarted().Title == "Fire"));
            Assert.Equal("Red", player.CurrentPlaylist.Title);
            // Set inactive again so the shared plug-in fires in no later test; an inactive alarm
            // leaves its timer disabled, as the next test checks.
            SetAlarm(DateTime.Now, "False");
            player.Stop();
        }

        [Fact]
        public void AnotherTimeDoesNothingAndInactiveStopsTheTimer()
        {
            Harness.Refresh(Harness.MakeLibrary(), false);
            int started = Harness.Started.Count;

            // Two minutes ahead, then one hour ahead: with the minute or the hour different from
            // now, about five 100 ms ticks each must start nothing.
            SetAlarm(DateTime.Now.AddMinutes(2), "True");
            Thread.Sleep(500);
            SetAlarm(DateTime.Now.AddHours(1), "True");
            Thread.Sleep(500);
            Assert.Equal(started, Harness.Started.Count);

            Assert.False(SetAlarm(DateTime.Now, "False").Enabled);
        }

        [Fact]
        public void TheSettingsDialogsValuesReachPluginSettingsXmlAndComeBack()
        {
            string folder = Path.Combine(Harness.Work, "alarm-only");
            Directory.CreateDirectory(folder);
            // Only the alarm's DLL is in this folder, so GetPlugin(0) in this manager is the
            // alarm.
            File.Copy(Path.Combine(Harness.RepoRoot, "bin", "Plugins", "AlarmPlugin.dll"), Path.Combine(folder, "AlarmPlugin.dll"), true);
            // The shared file holds the phone's port and the speech setting for the other tests,
            // so its text is kept and written back below.
            string saved = File.ReadAllText(Harness.SettingsFile);
            PluginManager manager = new PluginManager();
            manager.LoadPlugins(folder);
            IPlugin plugin = manager.GetPlugin(0).Instance;
            // SettingsForm is found by name in the plug-in's own assembly and built with the
            // plug-in as its constructor argument.
            Form dialog = (Form)Activator.CreateInstance(plugin.GetType().Assembly.GetType(plugin.GetType().Namespace + ".SettingsForm"), plugin);
            dialog.Show();
            ((CheckBox)Harness.Field(dialog, "chkActive")).Checked = true;
            ((NumericUpDown)Harness.Field(dialog, "nbrHour")).Value = 6;
            ((NumericUpDown)Harness.Field(dialog, "nbrMinutes")).Value = 45;
            ((ComboBox)Harness.Field(dialog, "cboAction")).SelectedItem = "Random Play";
            ((Button)Harness.Field(dialog, "cmdOK")).PerformClick();

            File.Delete(Harness.SettingsFile); // as at a first start: the exit writes the file anew
            manager.Dispose();
            manager = new PluginManager();
            manager.LoadPlugins(folder);
            PluginSettings settings = manager.GetPlugin(0).Instance.Settings;
            // Written back straight after the reload, before any assert can fail and leave the
            // shared file missing.
            File.WriteAllText(Harness.SettingsFile, saved);

            Assert.Equal("True", settings["Active"]);
            Assert.Equal("6", settings["Hour"]);
            Assert.Equal("45", settings["Minutes"]);
            Assert.Equal("Random Play", settings["Action"]);
            // The dialog never set a wave file, so the saved value is expected to be empty.
            Assert.Equal("", settings["Wav File"]);
            // This second instance has Active True from the file, so it is switched off and
            // reinitialized to stop its timer.
            manager.GetPlugin(0).Instance.Settings["Active"] = "False";
            manager.GetPlugin(0).Instance.Initialize();
        }
    }
}
