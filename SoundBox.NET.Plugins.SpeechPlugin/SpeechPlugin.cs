/*
 * Connects speech to the media player: it speaks notifications when player events fire and turns
 * recognized words into playback commands. Settings are strings in a PluginSettings dictionary
 * keyed by the SETTINGS constants, given defaults in the constructor and edited through
 * SettingsForm. Initialize builds the speech engine, applies the voice and rate, registers "next"
 * and "pause" for recognition, and subscribes to the shared player's events. Each handler reads
 * its flag when the event fires, so a changed notification setting takes effect without
 * resubscribing.
 */
#region

using System;
using System.Windows.Forms;
using Speech;
using SoundBox.NET;

#endregion

namespace SoundBox.NET.Plugins.SpeechPlugin
{
    public class SpeechPlugin : IPlugin, IDisposable
    {
        /// <summary>
        /// Keys into PluginSettings, shared with SettingsForm.
        /// </summary>
        public struct SETTINGS
        {
            public const string VOICE_NAME = "Voice Name";
            public const string VOICE_SPEED = "Voice Speed";
            public const string VOICE_COMMANDS_ENABLED = "Voice Commands Enabled";

            public const string ON_SONG_START = "On Song Start";
            public const string ON_PLAYLIST_START = "On Playlist Start";
            public const string ON_LIBRARY_REFRESH = "On Library Refresh";
            public const string ON_PLAYLIST_ADDED_REMOVED = "On Playlist Added-Removed";
        }

        /// <summary>
        /// Handlers look up the current instance on every event, so a dictionary replaced through
        /// Settings is used from the next event on.
        /// </summary>
        private PluginSettings _settings;
        /// <summary>
        /// Null until Initialize succeeds. Player events are subscribed only after it is assigned,
        /// so the handlers never call Say on a null engine.
        /// </summary>
        private Speech.SpeechEngine _speechEngine;
        private DirectXMediaPlayer _player;

        public SpeechPlugin()
        {
            // Defaults use the text formats the parsers expect: the speed is integer text for
            // int.Parse, and the flags are "True" or "False".
            _settings = new PluginSettings();

            _settings[SETTINGS.VOICE_NAME] = "Microsoft Sam";
            _settings[SETTINGS.VOICE_SPEED] = "0";
            _settings[SETTINGS.VOICE_COMMANDS_ENABLED] = "True";

            _settings[SETTINGS.ON_SONG_START] = "False";
            _settings[SETTINGS.ON_PLAYLIST_START] = "False";
            _settings[SETTINGS.ON_LIBRARY_REFRESH] = "True";
            _settings[SETTINGS.ON_PLAYLIST_ADDED_REMOVED] = "True";

            // Shared player instance; the handlers attached in Initialize listen to this same
            // object.
            _player = DirectXMediaPlayer.GetInstance();
        }

        #region IPlugin Members

        public void DisplaySettingsDialog()
        {
            // A null engine means Initialize has not run or has never succeeded, and
            // SettingsForm's constructor needs an engine to list voices.
            if (_speechEngine == null)
            {
                string message = "The Microsoft Speech SDK is required for the Speech Plugin\n";
                message += "It can be downloaded for free here: http://www.microsoft.com/speech/download/sdk51";

                MessageBox.Show(message, "Speech Plugin Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }


            var form = new SettingsForm(this);
            // Blocks until the form closes; pressing OK there calls Initialize again.
            form.ShowDialog();
        }

        public string GetPluginAuthor()
        {
            return "Dana Whitfield";
        }

        public string GetPluginDescription()
        {
            return "Allows you to interact with Sounds.NET using speech.";
        }

        public string GetPluginName()
        {
            return "Speech Plugin";
        }

        public bool HasSettingsDialog()
        {
            return true;
        }

        /// <summary>
        /// Each successful call creates a new engine, which replaces the one an earlier call made;
        /// the player events stay subscribed once.
        /// </summary>
        public bool Initialize()
        {
            // Turns off recognition on the old engine before it is replaced, so the old engine
            // stops listening.
            if (_speechEngine != null)
                _speechEngine.EnableRecognition(false);

            // Try to create the speech engine. This will fail if the
            // Microsoft Speech SDK is not installed.
            try
            {
                // If construction throws, the field keeps its previous value, so the null check
                // below fails only when no engine has ever been created.
                _speechEngine = new Speech.SpeechEngine(Speech.SpeechEngine.SpeechFunction.Both);
            }
            catch (Exception)
            {
            }

            if (_speechEngine == null)
            {
                return false;
            }

            _speechEngine.Voice = _settings[SETTINGS.VOICE_NAME];
            // Throws if the stored speed is not integer text; a value such as "3.5" would fail
            // here.
            _speechEngine.Rate = int.Parse(_settings[SETTINGS.VOICE_SPEED]);

            // Only these two phrases are registered with the new engine's grammar.
            _speechEngine.AddRecognitionPhrase("next");
            _speechEngine.AddRecognitionPhrase("pause");
            _speechEngine.EnableRecognition(Boolean.Parse(_settings[SETTINGS.VOICE_COMMANDS_ENABLED]));
            // Attached to the new engine only; an earlier engine keeps its own subscription, but
            // its recognition was turned off above.
            _speechEngine.SpeechPhraseRecognized += _speechEngine_SpeechPhraseRecognized;


            // Removing before adding leaves exactly one subscription per event however many times
            // Initialize runs; removing a handler that is not attached has no effect.
            _player.PlaylistStarted -= _player_AlbumPlaybackStarted;
            _player.LibraryRefreshCompleted -= _player_LibraryRefreshCompleted;
            _player.LibraryRefreshBegin -= _player_LibraryRefreshBegin;
            _player.SongStarted -= _player_SongPlaybackStarted;
            _player.PlaylistAdded -= _player_PlaylistAdded;
            _player.PlaylistRemoved -= _player_PlaylistRemoved;
            _player.PlaylistStarted += _player_AlbumPlaybackStarted;
            _player.LibraryRefreshCompleted += _player_LibraryRefreshCompleted;
            _player.LibraryRefreshBegin += _player_LibraryRefreshBegin;
            _player.SongStarted += _player_SongPlaybackStarted;
            _player.PlaylistAdded += _player_PlaylistAdded;
            _player.PlaylistRemoved += _player_PlaylistRemoved;

            return true;
        }

        private void _player_PlaylistRemoved(Playlist removedPlaylist)
        {
            // Uses an exact, case-sensitive comparison, so any stored text other than "True" (for
            // example "true") counts as off.
            if (_settings[SETTINGS.ON_PLAYLIST_ADDED_REMOVED] == "True")
                _speechEngine.Say(removedPlaylist.Title + " removed.", false);
        }

        private void _player_PlaylistAdded(Playlist newPlaylist)
        {
            if (_settings[SETTINGS.ON_PLAYLIST_ADDED_REMOVED] == "True")
                _speechEngine.Say(newPlaylist.Title + " added.", false);
        }

        /// <summary>
        /// The setter replaces the whole dictionary. Voice, speed and recognition take effect at
        /// the next Initialize; notification flags take effect at the next event.
        /// </summary>
        public PluginSettings Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

        private void _player_SongPlaybackStarted(Song song)
        {
            if (_settings[SETTINGS.ON_SONG_START] == "True")
            {
                _speechEngine.Say(song.Title, false);
            }
        }

        private void _player_LibraryRefreshBegin(int nbrPlaylists)
        {
            if (_settings[SETTINGS.ON_LIBRARY_REFRESH] == "True")
            {
                _speechEngine.Say("Library refresh started.", false);
            }
        }

        private void _player_LibraryRefreshCompleted(string info)
        {
            if (_settings[SETTINGS.ON_LIBRARY_REFRESH] == "True")
            {
                // The status string is fetched when the refresh completes, so it reflects the
                // library after the refresh.
                _speechEngine.Say("Library refresh completed. " + DirectXMediaPlayer.GetInstance().GetStatusString(), false);
            }
        }

        private void _player_AlbumPlaybackStarted()
        {
            if (_settings[SETTINGS.ON_PLAYLIST_START] == "True")
            {
                _speechEngine.Say("Playlist started", false);
            }
        }

        /// <summary>
        /// The phrase is lowercased before comparison, so differences in case from the recognizer
        /// do not matter; "next" and "radio next" both advance to the next song.
        /// </summary>
        private void _speechEngine_SpeechPhraseRecognized(string phrase)
        {
            // Debug output only: a message box would hold up each command until it is closed.
            System.Diagnostics.Debug.WriteLine("Phrase recognized! " + phrase);

            // Command for pause/play.
            if (phrase.ToLower() == "pause")
            {
                _player.Pause();
            }
            else if (phrase.ToLower() == "radio next")
            {
                _player.PlayNextSong();
            }
                // Special case is "next" rather than "radio next" - we're treating next
                // like it is a command and not a phrase...
            else if (phrase.ToLower() == "next")
            {
                _player.PlayNextSong();
            }
        }

        /// <summary>
        /// Returns null until Initialize has succeeded; SettingsForm's constructor depends on a
        /// non-null result.
        /// </summary>
        public Speech.SpeechEngine GetSpeechEngine()
        {
            return _speechEngine;
        }
    }
}
