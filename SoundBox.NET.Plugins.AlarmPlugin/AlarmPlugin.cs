using System;
using System.Timers;
using System.Windows.Forms;
using System.Media;
using SoundBox.NET;
using SoundBox.NET.Plugins;

namespace SoundBox.NET.Plugins.AlarmPlugin
{
    public class AlarmPlugin : IPlugin, IDisposable
    {
        #region Structures

        /// <summary>
        /// Key names under which each alarm option is stored in the plugin settings.
        /// </summary>
        public struct SETTINGS
        {
            public const string ALARM_ACTIVE    = "Active";
            public const string ALARM_HOUR      = "Hour";
            public const string ALARM_MINUTES   = "Minutes";
            public const string ALARM_ACTION    = "Action";
            public const string ALARM_WAV_FILE  = "Wav File";
            public const string ALARM_PLAYLIST  = "Playlist";
        }

        #endregion

        #region Members

        private PluginSettings _settings;
        private System.Timers.Timer _alarmTimer;

        #endregion

        #region Implement IPlugin

        /// <summary>
        /// A default implementation of the alarm plugin
        /// </summary>
        public AlarmPlugin()
        {
            // The defaults give a disabled alarm at 07:00 with no action, no sound and no
            // playlist. The Settings setter can replace the whole object, so the timer reads
            // whatever object is current at each tick.
            _settings                           = new PluginSettings();
            _settings[SETTINGS.ALARM_ACTIVE]    = "False";
            
            // set default hour to 7am
            _settings[SETTINGS.ALARM_HOUR]      = "7";
            _settings[SETTINGS.ALARM_MINUTES]   = "0";
            _settings[SETTINGS.ALARM_ACTION]    = "None";
            _settings[SETTINGS.ALARM_WAV_FILE]  = "";
            _settings[SETTINGS.ALARM_PLAYLIST]  = "";
        }

        /// <summary>
        /// Displays the settings dialog where users can adjust settings for alarm clock
        /// </summary>
        public void DisplaySettingsDialog()
        {
            SettingsForm dialog = new SettingsForm(this);
            dialog.ShowDialog();

            // when the dialog closes, automatically re-initialize
            // to show the new settings.
            Initialize();
        }

        /// <summary>
        /// Returns the authors name
        /// </summary>
        /// <returns></returns>
        public string GetPluginAuthor()
        {
            return "Alex Morgan";
        }

        /// <summary>
        /// Gets plugin description
        /// </summary>
        /// <returns></returns>
        public string GetPluginDescription()
        {
            return "An alarm clock plugin";
        }

        /// <summary>
        /// Returns the name of alarm clock
        /// </summary>
        /// <returns></returns>
        public string GetPluginName()
        {
            return "Alarm Clock";
        }

        /// <summary>
        /// Returns true to display the settings dialog
        /// </summary>
        /// <returns></returns>
        public bool HasSettingsDialog()
        {
            return true;
        }

        /// <summary>
        /// Enables the timer events and sets up plugin to check alarm
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            // The timer and its handler are created once only. Repeated calls just start or stop
            // it, so the handler is never attached twice.
            if (_alarmTimer == null)
            {
                _alarmTimer = new System.Timers.Timer(1000 * 60);  // check for alarm every min
                _alarmTimer.Elapsed += new ElapsedEventHandler(_alarmTimer_Elapsed);
            }

            // Only the exact string "True" starts the timer; any other value stops it. This is
            // also reached after the settings dialog closes, so changes to the active flag take
            // effect then.
            if (_settings[SETTINGS.ALARM_ACTIVE] == "True")
                _alarmTimer.Start();
            else
                _alarmTimer.Stop();

            return true;
        }

        /// <summary>
        /// Gets and sets the alarm settings
        /// </summary>
        public PluginSettings Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                _settings = value;
            }
        }

        #endregion

        #region Timer Events

        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread. A one-minute interval can drift past
        /// the set minute and miss it, or land twice within it and fire twice.
        /// </summary>
        private void _alarmTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Hour and minutes are stored as text and parsed on every tick. A non-numeric value
            // throws here, and the tick ends before any alarm action runs.
            int hr = int.Parse(_settings[SETTINGS.ALARM_HOUR]);
            int min = int.Parse(_settings[SETTINGS.ALARM_MINUTES]);
            DateTime timeStamp = DateTime.Now;

            // The alarm fires only when both the hour and the minute match, and the hour is on the
            // 24-hour clock. For example, Hour "7" with Minutes "0" fires only during 07:00, never
            // at 19:00.
            if (timeStamp.Hour == hr)
            {
                // Time to kick on alarm!
                if (DateTime.Now.Minute == min)
                {
                    DirectXMediaPlayer sbxControl = DirectXMediaPlayer.GetInstance();

                    // First we'll play the wav to wake up the person
                    if (_settings[SETTINGS.ALARM_WAV_FILE] != "")
                    {
                        try
                        {
                            SoundPlayer player = new SoundPlayer(this._settings[SETTINGS.ALARM_WAV_FILE]);
                            // Blocks this timer thread until the wave finishes, so the chosen
                            // action starts only after the wake-up sound ends.
                            player.PlaySync();
                        }
                        catch
                        {
                            // Any failure to play the wave, not just a missing file, lands here.
                            // The chosen action still runs afterwards.
                            MessageBox.Show("Alarm wav file (" + _settings[SETTINGS.ALARM_WAV_FILE] + ") not found!");
                        }
                    }

                    // Next we'll execute the action the user chose
                    if (_settings[SETTINGS.ALARM_ACTION] == "Resume Play")
                    {
                        // user wants to resume play where he/she left off
                        // note - this only works if music was playing before!
                        sbxControl.Resume();
                    }
                    else if (_settings[SETTINGS.ALARM_ACTION] == "Random Play")
                    {
                        // user wants to play a song randomly
                        sbxControl.PlayNextSong();
                    }
                    else if (_settings[SETTINGS.ALARM_ACTION] == "Play Playlist")
                    {
                        // user wants to play a playlist
                        string title = this._settings[SETTINGS.ALARM_PLAYLIST];
                        // The playlist is looked up by its stored title at alarm time, so renaming
                        // the playlist after saving the setting changes what is found here.
                        int index = DirectXMediaPlayer.GetInstance().GetPlaylistIndexByTitle(title);
                        sbxControl.PlayPlaylist(sbxControl.Playlists[index]);
                    }
                }
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // The alarm can no longer go off once the plugin is disposed.
            if (_alarmTimer != null)
                _alarmTimer.Dispose();
        }

        #endregion
    }
}
