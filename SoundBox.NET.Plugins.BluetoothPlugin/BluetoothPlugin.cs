/*
 * Connects to a phone over a serial Bluetooth link using string settings, shows a root menu on the
 * phone and pops up each new song's title. Initialize must run first: it takes the shared player,
 * builds the device (which throws if no port is set) and only then subscribes to song changes.
 * Each time the root menu is selected, new handler objects are created for its entries, so any
 * state a handler keeps lasts only for that menu tree. Dispose unsubscribes from the player and
 * finalizes the device.
 */
using System;
using BluetoothDevice;
using SoundBox.NET;


namespace SoundBox.NET.Plugins.BluetoothPlugin
{
	/// <summary>
	/// Item ids for the search menus, matched by PlaylistBrowserHandler.
	/// </summary>
	public struct BrowserControls
	{
		public const int Browse = 0;
		public const int Search = 1;
		// Below SongResultEntryBase, so no song's entry (the base plus its id) can take it.
		public const int PlaylistResultEntryBase = 100;
        public const int SongResultEntryBase = 200;
	}

	/// <summary>
	/// Item ids that OptionsHandler switches on.
	/// </summary>
	public struct OptionsControls
	{
		public const int OptionsMenu = 0;
		public const int VolumeUp = 1;
		public const int VolumeDown = 2;
		public const int Shutdown = 3;
		public const int Disconnect = 4;
		public const int Time = 5;
        public const int PlayMode = 6;
        public const int PlayModeRandom = 7;
        public const int PlayModePlaylist = 8;
	}

	/// <summary>
	/// Bookmark entries use SelectBookmarkBase plus the bookmark's list index. The fixed ids 0 and
	/// 2 to 4 stay below 100, so BookmarksHandler's "&gt;= SelectBookmarkBase" test never takes
	/// them for a bookmark.
	/// </summary>
	public struct BookmarkControls
	{
		public const int BookmarkMenu = 0;
		public const int SelectBookmarkBase = 100;
		public const int PlayBookmark = 2;
		public const int AddBookmark = 3;
		public const int RemoveBookmark = 4;
	}

    /// <summary>
    /// Item ids that PlaybackControlHandler switches on.
    /// </summary>
    public struct PlaybackControls
    {
        public const int NowPlaying = 0;
        public const int PlayNext = 1;
        public const int PlayPrev = 2;
        public const int Pause = 3;
        public const int Resume = 4;
    }

    public class BluetoothPlugin : IPlugin, IDisposable
    {

        /// <summary>
        /// Defaults: an empty port makes SetupBluetoothDevice throw until one is entered; the
        /// notify flag is compared to the exact text "True"; the interval is a decimal number of
        /// minutes.
        /// </summary>
        public BluetoothPlugin()
        {
			this._settings = new PluginSettings();

			this._settings[SETTINGS.COMPORT] = "";
            this._settings[SETTINGS.SERVICENAME] = "Radiobox";
            this._settings[SETTINGS.NOTIFY_ON_SONG_CHANGE] = "True";
            this._settings[SETTINGS.RECONNECT_INTERVAL] = "1.0";
		}

		public bool IsDeviceConnected()
		{
			// False before a device has been set up, after Dispose, or while the device reports
			// itself unavailable.
			return this._device != null && this._device.DeviceAvailable;
		}

		/// <summary>
		/// Returns true on success. An empty port, or an interval that decimal.Parse rejects,
		/// throws instead of returning false.
		/// </summary>
		private bool SetupBluetoothDevice()
		{
			// The existing device is closed, its reconnect thread stopped, and it is disposed before
			// it is replaced, so the port is released before it is reopened.
			if(this._device != null)
			{
                // restart device
				this._device.Finalize();
				this._device.Close();
				this._device.Dispose();
			}

            string portname = this._settings[BluetoothPlugin.SETTINGS.COMPORT];
			if(portname == "")
			{
				throw new Exception("COM Port not set! Please set it in the BluetoothPlugin settings.");
			}

            this._device = new SonyEricssonDevice(
                portname, this._settings[BluetoothPlugin.SETTINGS.SERVICENAME]);

            this._device.TransmitDelay = 250;
            // The setting is in minutes and is converted to seconds. For example "1.0" gives 60
            // and "2.5" gives 150.
            this._device.ReconnectInterval = (int) (decimal.Parse(this._settings[BluetoothPlugin.SETTINGS.RECONNECT_INTERVAL])*60);

            // The handler is attached to each new device, so the root menu is rebuilt every time
            // it is selected on that device.
            this._device.DeviceRootMenuSelected += new DeviceRootMenuSelectedHandler(_device_DeviceRootMenuSelected);

			return true;
		}


		/// <summary>
		/// Ids from different structs overlap here (NowPlaying and OptionsMenu are both 0; PlayNext
		/// and Search are both 1). Each item is registered with its own handler, and each handler
		/// switches only on its own struct's ids.
		/// </summary>
		private void _device_DeviceRootMenuSelected()
		{
			DeviceMenu menu = new DeviceMenu("RadioBox", true);

			PlaybackControlHandler playbackHandler = new PlaybackControlHandler();
			menu.AddMenuItem(PlaybackControls.NowPlaying, "Now Playing", playbackHandler);
			menu.AddMenuItem(PlaybackControls.PlayNext, "Play Next", playbackHandler);
			menu.AddMenuItem(PlaybackControls.PlayPrev, "Play Previous", playbackHandler);
            menu.AddMenuItem(PlaybackControls.Pause, "Pause", playbackHandler);

			PlaylistBrowserHandler browserHandler = new PlaylistBrowserHandler();
            menu.AddMenuItem(BrowserControls.Search, "Search", browserHandler);

			BookmarksHandler bookmarksHandler = new BookmarksHandler();
            menu.AddMenuItem(BookmarkControls.BookmarkMenu, "Bookmarks", bookmarksHandler);

			OptionsHandler optionsHandler = new OptionsHandler();
			menu.AddMenuItem(OptionsControls.OptionsMenu, "Options", optionsHandler);

			this._device.DisplayMenu(menu);
		}

        #region IPlugin Members
		public bool Initialize()
		{
			// The player is a singleton. The handlers fetch the same instance through GetInstance
			// themselves.
			this._player = DirectXMediaPlayer.GetInstance();

			if(this.SetupBluetoothDevice())
			{
				// The song-change subscription happens only after the device was set up, because
				// the handler uses the device; a second call leaves it subscribed once.
				this._player.SongStarted -= new SongStartedHandler(_player_SongPlaybackStarted);
				this._player.SongStarted += new SongStartedHandler(_player_SongPlaybackStarted);
				return true;
			}

            return false;
        }

        public string GetPluginAuthor()
        {
            return "Alex Morgan";
        }

        public string GetPluginDescription()
        {
			return "Allows you to control Sounds.NET from your Bluetooth device";
        }

        public string GetPluginName()
        {
            return "Bluetooth Plugin";
        }

        /// <summary>
        /// The notify setting is read on every song start, so changing it takes effect without
        /// calling Initialize again. A message is sent only while the device reports Online.
        /// </summary>
        private void _player_SongPlaybackStarted(Song song)
        {
			if(this._settings[BluetoothPlugin.SETTINGS.NOTIFY_ON_SONG_CHANGE] == "True" && this._device.Online)
			{
				this._device.DisplayMessageBox(song.Title);
			}
			
		}

        /// <summary>
        /// The port, service name and interval are read only while the device is being set up. New
        /// values for them apply only on the next Initialize.
        /// </summary>
        public PluginSettings Settings
        {
            get
            {
                return this._settings;
            }
            set
            {
                this._settings = value;
            }
        }

        public bool HasSettingsDialog()
        {           
            return true;
        }

        public void DisplaySettingsDialog()
        {
            // The form receives the plugin itself and is shown modelessly, so this call returns at
            // once.
            SettingsForm sf = new SettingsForm(this);
			sf.Show();
		}

		/// <summary>
		/// Does nothing if no device was ever set up. Otherwise the player subscription is removed
		/// before the device is dropped.
		/// </summary>
		public void Dispose()
		{
			if(this._device != null)
			{
				this._player.SongStarted -= new SongStartedHandler(_player_SongPlaybackStarted);
				this._device.Finalize();
				this._device = null;
			}
        }
        #endregion

        private PluginSettings _settings;
		private DirectXMediaPlayer _player;
		private BluetoothDeviceBase _device;

		/// <summary>
		/// Keys into PluginSettings. Every value is stored as a string.
		/// </summary>
		public struct SETTINGS
		{
			public const string COMPORT = "COM Port";
            public const string SERVICENAME = "Service Name";
            public const string NOTIFY_ON_SONG_CHANGE = "Notify On Song Change";
            public const string RECONNECT_INTERVAL = "Reconnect Interval";
		}
   }

    
}
