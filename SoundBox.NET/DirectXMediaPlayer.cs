using System;
using System.Timers;
using System.Threading;
using System.Text;
using System.Xml;
using System.IO;
using System.Collections.Generic;

namespace SoundBox.NET
{
    /// <summary>
    /// Single player shared by the whole app, reached through GetInstance. It owns the song,
    /// playlist and bookmark lists and one reusable DirectX Audio object.
    /// </summary>
    public class DirectXMediaPlayer
    {
        //Delegates and Events
        public event TrackPositionChangedHandler TrackPositionChanged;
        public event SongStartedHandler SongStarted;
        public event PlaylistStartedHandler PlaylistStarted;
        public event PlaylistAddedHandler PlaylistAdded;
        public event PlaylistRemovedHandler PlaylistRemoved;
        public event LibraryRefreshCompletedHandler LibraryRefreshCompleted;
        public event LibraryRefreshBeginHandler LibraryRefreshBegin;
        public event LibraryRefreshProgressHandler LibraryRefreshProgress;

        //Members
        System.Timers.Timer timer;
        private List<Song> _songs;
        private List<Playlist> _playlists;
        private List<Bookmark> _bookmarks;
        private Song _currentSong = null;
        private Playlist _currentPlaylist = null;
        private int _currentPlaylistSong;
        private Song _previousSong = null;
        private Song _nextSong = null;
        private PlayMode _playMode = PlayMode.Random;
        private string _libraryRootFolder = null;
        
        //Caching related stuff
        private bool _cacheNetworkFiles = false;
        private string _cacheFolder = null;
        private Thread _cacheNextSongThread = null;
        
        //DirectX stuff
        private Microsoft.DirectX.AudioVideoPlayback.Audio _DXAudio = null;
        /// <summary>
        /// Holds the one instance GetInstance creates on first use.
        /// </summary>
        static DirectXMediaPlayer _instance = null;

        public static IntPtr ParentWindowHandle;


        /// <summary>
        /// Gets singleton instance of DirectXMediaPlayer
        /// </summary>
        /// <returns>DirectXMediaPlayer</returns>
        public static DirectXMediaPlayer GetInstance()
        {
            // There is no lock, so two threads calling GetInstance for the first time at once
            // could each create an instance.
            if (_instance == null)
                _instance = new DirectXMediaPlayer();
            return _instance;
        }

        public int NOT_SET = -1;
        /// <summary>
        /// Private constructor
        /// </summary>
        private DirectXMediaPlayer()
        {
            // Fires once a second while playing, to raise TrackPositionChanged with the
            // whole-second position.
            timer = new System.Timers.Timer();
            timer.Interval = 1000;
            this._songs = new List<Song>();
            this._playlists = new List<Playlist>();
            this._bookmarks = new List<Bookmark>();
            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            _currentPlaylist = null;
            _currentSong = null;
            _playMode = PlayMode.Random;
        }

        #region Properties
        /// <summary>
        /// Turn caching of network files on or off
        /// </summary>
        public bool CacheNetworkFiles
        {
            get { return _cacheNetworkFiles; }
            set { _cacheNetworkFiles = value; }
        }

        /// <summary>
        /// Caching root folder
        /// </summary>
        public string CacheFolder
        {
            get { return _cacheFolder; }
            set { _cacheFolder = value; }
        }

        public string LibraryRootFolder
        {
            get { return _libraryRootFolder; }
            set { _libraryRootFolder = value; }
        }

        public List<Song> Songs
        {
            get { return _songs; }
           
        }

        public List<Playlist> Playlists
        {
            get { return _playlists; }
            
        }

        public List<Bookmark> Bookmarks
        {
            get { return _bookmarks; }
        }

        /// <summary>
        /// Search playlists
        /// </summary>
        /// <param name="searchTerm">Term to search</param>
        /// <returns></returns>
        public List<Playlist> SearchPlaylists(string searchTerm)
        {
            // Both sides are upper-cased so the match ignores case. An empty term matches every
            // playlist.
            searchTerm = searchTerm.ToUpper();
            List<Playlist> filteredResults = new List<Playlist>(); 

            foreach (Playlist p in _playlists)
            {
                if (p.Title.ToUpper().Contains(searchTerm))
                {
                    filteredResults.Add(p);
                }
            }

            return filteredResults;
        }

        /// <summary>
        /// Search the song list for tracks
        /// </summary>
        /// <param name="searchTerm">The term to search for</param>
        /// <returns></returns>
        public List<Song> SearchSongList(string searchTerm)
        {
            // Matching is on DisplayText only, ignoring case. An empty term returns every song.
            searchTerm = searchTerm.ToUpper();
            List<Song> filteredResults = new List<Song>();

            foreach (Song s in _songs)
            {
                if (s.DisplayText.ToUpper().Contains(searchTerm))
                {
                    filteredResults.Add(s);
                }
            }

            return filteredResults;
        }

        

       
        /// <summary>
        /// Index into the current playlist list, which Playlist.Id follows.
        /// </summary>
        public Playlist GetPlaylist(int playlist)
        {
            return _playlists[playlist];
        }
        
        /// <summary>
        /// Index into the current song list, which Song.Id follows.
        /// </summary>
        public Song GetSong(int song)
        {
            return _songs[song];
        }

        /// <summary>
        /// Exact, case-sensitive path match. Returns the first match, or null when nothing matches.
        /// </summary>
        public Song GetSongByFilename(string filename)
        {
            for (int i = 0; i < _songs.Count; i++)
            {
                //check if it already exists
                if (_songs[i].Filename == filename)
                {
                    return _songs[i];
                }
            }

            // not found
            return null;
        }

        public Song CurrentSong
        {
            get { return _currentSong; }
        }

        public Playlist CurrentPlaylist
        {
            get { return _currentPlaylist; }
        }
        #endregion

        #region Events
        
        /// <summary>
        /// A tick occurred
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Raised from a timer thread. It throws if no handler is attached, so a handler must
            // be subscribed before playback starts.
            TrackPositionChanged(this.CurrentTrackPosition, SecondsToMinsSecs(this.CurrentTrackPosition));
        }

        #endregion

        #region Public Methods

        #region Playback Controls


        public PlayMode Mode
        {
            get { return _playMode; }
            set { _playMode = value; }
        }

        /// <summary>
        /// Any exception from the DirectX state query is reported as Stopped, so callers always get
        /// a state.
        /// </summary>
        public PlayerState GetCurrentState()
        {
            //In case Damn errant exception types
            try
            {
                if (_DXAudio == null)
                    return PlayerState.Stopped;
                if (_DXAudio.State == Microsoft.DirectX.AudioVideoPlayback.StateFlags.Paused)
                    return PlayerState.Paused;
                if (_DXAudio.State == Microsoft.DirectX.AudioVideoPlayback.StateFlags.Running)
                    return PlayerState.Running;

                return PlayerState.Stopped;
            }
            catch (Exception)
            {
                return PlayerState.Stopped;
            }

        }

        /// <summary>
        /// Play a specific song
        /// </summary>
        /// <param name="songID">The code of the song to play</param>
        /// <returns>True on success, false on failure</returns>
        public bool Play(int songID)
        {
            return Play(_songs[songID]);
        }

        /// <summary>
        /// Play a specific song
        /// </summary>
        /// <param name="song"></param>
        /// <returns></returns>
        public bool Play(Song song)
        {
            // Stopping first also stops the position timer until the new track opens.
            this.Stop();
            
            string file = song.Filename;
            
            //Just so we get a copy and don't accidentally mess up the filename
            if (file.StartsWith(@"\"))
            {
                //Just check if our caching thread is done. That will reduce problems
                if (_cacheNextSongThread != null)
                    _cacheNextSongThread.Join();
                // The background look-ahead thread may be copying files into the cache, so it is
                // joined before caching this track.
                file = CacheNetworkFile(file);
            }

            // An empty string from CacheNetworkFile means the copy failed. The track is skipped by
            // moving on to the next one.
            if (file == "")
            {
                //There was a caching error and app is freaking out...
                //Just go to the next song
                PlayNextSong();
                return false;
            }

            try
            {  
                if (_DXAudio == null)
                {
                    // The Audio object and its Ending handler are created only once. Later tracks
                    // reuse it through Open, so the handler is never attached twice.
                    _DXAudio = new Microsoft.DirectX.AudioVideoPlayback.Audio(file,true);
                    _DXAudio.Ending += new EventHandler(_DXAudio_Ending);
                }
                else
                {
                    _DXAudio.Open(file,true);
                }
            }
            catch (Exception)
            {
                //Possibly the file is corrupt. It happens, so for now we just try the next track
                // after this one, looked up anew; the song before it stays the previous one.
                Song before = _currentSong;
                _currentSong = song;
                this.FindNextSong();
                _currentSong = before;
                this.PlayNextSong();
                return false;
            }


            // Only tracks that opened get here, so PlayPreviousSong never goes back to a track
            // that failed to open.
            _previousSong = _currentSong;

            _currentSong = song;
            //Clone the song so we don't overwrite the filename property
            Song songCopy = new Song(song);
            songCopy.Filename = file;

            //Throw the event
            SongStarted(songCopy);

            //Streaming seems to stop the timer on occasion, so we'll restart it
            timer.Start();

            // The next track is chosen and pre-cached in the background. Play joins this thread
            // before caching the following track.
            _cacheNextSongThread = new Thread(this.FindNextSong);
            _cacheNextSongThread.Start();
            


            return true;
        }

        private void _DXAudio_Ending(object sender, EventArgs e)
        {
            this.PlayNextSong();
        }

        /// <summary>
        /// Caches a network file to the local file system
        /// </summary>
        /// <param name="filePath">The path to the file (used to check if it's a network path)</param>
        /// <returns>Filename of new file (empty if failure)</returns>
        public string CacheNetworkFile(string filePath)
        {
            if (!filePath.StartsWith(@"\\") || !_cacheNetworkFiles)
            {
                //This is not a network file, or caching is off: do not cache.
                return filePath;
            }

            // Keeps the path after the server name. For example, \\srv\music\a.mp3 with
            // CacheFolder C:\c gives C:\c\music\a.mp3. It throws if the path has no backslash
            // after position 3.
            string destinationPath = _cacheFolder + filePath.Substring(filePath.IndexOf(@"\", 3));

            // A file already in the cache is reused as is and never refreshed.
            if (File.Exists(destinationPath) == false)
            {
                string dirName = new FileInfo(destinationPath).DirectoryName;
                if (Directory.Exists(dirName) == false)
                {
                    Directory.CreateDirectory(dirName);
                }

                try
                {
                    File.Copy(filePath, destinationPath);
                }
                catch (IOException)
                {
                    //File may be in use (i.e. playing)
                    return "";
                }
            }

            return destinationPath;
        }


        public Playlist GetPlaylistByDirectory(string dir)
        {

            foreach (Playlist p in _playlists)
            {
                if (p.Directory == dir)
                    return p;
            }

            return null;
        }

        /// <summary>
        /// Exact, case-sensitive match. Returns -1 when no playlist has this title.
        /// </summary>
        public int GetPlaylistIndexByTitle(string title)
        {

            int i = 0;
            foreach (Playlist p in _playlists)
            {
                if (p.Title == title)
                    return i;

                i++;
            }

            return -1;
        }


        /// <summary>
        /// Empty playlists are ignored. Otherwise the mode switches to Album, so FindNextSong steps
        /// through this playlist in order.
        /// </summary>
        public void PlayPlaylist(Playlist playlist)
        {
            if (playlist.Songs.Count > 0)
            {
                _currentPlaylist = playlist;
                _currentPlaylistSong = 0;

                //No random playlist please
                _playMode = DirectXMediaPlayer.PlayMode.Album;
                
                this.Play(playlist.Songs[0]);

                //Throw the event
                PlaylistStarted();
            }
        }

        /// <summary>
        /// Pause the player
        /// </summary>
        public void Pause()
        {
            if (_DXAudio == null)
                return;

            // Pause toggles: calling it while paused resumes playback.
            if (GetCurrentState() == PlayerState.Paused)
                Resume();
            else
            {
                _DXAudio.Pause();
                timer.Stop();
            }
        }

        /// <summary>
        /// Resume after a pause
        /// </summary>
        public void Resume()
        {
            //Nothing to resume, return
            if (_DXAudio == null)
                return;

            //start the timer up to insure it continues on schedule
            this.CurrentTrackPosition = this.CurrentTrackPosition;
            timer.Start();

            _DXAudio.Play();
        }

        /// <summary>
        /// Stop the player
        /// </summary>
        public void Stop()
        {
            if (_DXAudio == null)
                return;
            try
            {
                _DXAudio.Stop();
            }
            catch
            {
                //who cares?
            }
            timer.Stop();
        }

        /// <summary>
        /// Position of track in seconds
        /// </summary>
        public int CurrentTrackPosition
        {
            get
            {
                if (GetCurrentState() != PlayerState.Stopped)
                    return (int)_DXAudio.CurrentPosition;
                else
                    return 0;
            }
            set
            {
                if (_DXAudio != null)
                    _DXAudio.CurrentPosition = value;
            }
        }
        #endregion 

        /// <summary>
        /// Update the name of the next song to be played
        /// Methods relocates a song if it is not cached locally (i.e. networks servers, etc)
        /// </summary>
        private void FindNextSong()
        {
            _nextSong = null;

            if (_songs.Count == 0)
                return;

            // Each song is tried at most once a pass, so a share that can't be reached ends the
            // search with no next song.
            int tries = 0;
            do 
            {

                //First, get the next song
                if (_playMode == PlayMode.Album && _currentPlaylist != null)
                {
                    // This moves the shared playlist index ahead as soon as the next track is
                    // picked, not when it starts playing.
                    _currentPlaylistSong++;
                    if (_currentPlaylistSong >= _currentPlaylist.Songs.Count)
                    {
                        //End of playlist, reseting to start and going random
                        _playMode = PlayMode.Random;
                        Random rnd = new Random();
                        _nextSong = _songs[rnd.Next(0, _songs.Count)];
                    }
                    else
                    {
                        _nextSong = _currentPlaylist.Songs[_currentPlaylistSong];
                    }
                }
                else if (_playMode == PlayMode.Sequential)
                {
                    // The song after the current one, or after the one that could not be copied, in
                    // library order, wrapping to the first.
                    _nextSong = _songs[(_songs.IndexOf(_nextSong ?? _currentSong) + 1) % _songs.Count];
                }
                else
                {
                    // A fresh Random is built on each pass, so passes made close together can get
                    // the same seed.
                    Random rnd = new Random();
                    _nextSong = _songs[rnd.Next(0, _songs.Count)];
                }
            } while (CacheNetworkFile(_nextSong.Filename) == "" && ++tries < _songs.Count);

            if (tries == _songs.Count)
                _nextSong = null;

        }


        /// <summary>
        /// Play the next song in the library
        /// </summary>
        public void PlayNextSong()
        {
            // _nextSong is normally already set by the look-ahead thread. It is found here only if
            // that thread has not set it yet.
            if (_nextSong == null)
            {
                this.FindNextSong();
                
            }
            if (_nextSong == null)
                return;

            Play(_nextSong);
        }

        /// <summary>
        /// Play the previous song in library
        /// </summary>
        public void PlayPreviousSong()
        {
            // Only one step of history is kept. Going back twice returns to where you started.
            if (_previousSong != null)
            {
                Play(_previousSong);
            }
        }
        #endregion

        #region Helper Methods
        private bool FolderInPlaylist(string folder)
        {
            foreach (Playlist p in _playlists)
            {
                if (p.Directory == folder)
                    return true;
            }

            return false;
        }
        #endregion

        #region Library Related Stuff
        /// <summary>
        /// Refresh the library
        /// </summary>
        /// <param name="updateOnly">True to refresh new playlists only, false to rebuild the entire library</param>
        public void RefreshLibrary(bool updateOnly)
        {
            // The refresh runs on a worker thread. The refresh events and any changes to the lists
            // happen off the calling thread.
            Thread refreshThread = new Thread(RefreshLibrary_Thread);
            refreshThread.Start(updateOnly);
        }

        

        private void RefreshLibrary_Thread(object updateOnly)
        {
            if (Directory.Exists(_libraryRootFolder) == false)
            {
                LibraryRefreshCompleted("The library folder (" + _libraryRootFolder + ") does not exist.");
                return;
            }

            DirectoryInfo dirInfo = new DirectoryInfo(_libraryRootFolder);
            DirectoryInfo[] dirInfoSub;
            
            // Each direct subfolder of the root is one playlist. MP3 files placed directly in the
            // root are ignored.
            dirInfoSub = dirInfo.GetDirectories();

            //Tell the main thread how many playlists total we're gonna find
            LibraryRefreshBegin(dirInfoSub.Length);

            //Reset the library
            if ((bool)updateOnly == false)
            {
                _songs = new List<Song>();
                _playlists = new List<Playlist>();
            }

            StringBuilder libraryInfo = new StringBuilder();

            //Firstly, remove outdated playlists
            for(int i = 0; i < _playlists.Count;i++)
            {
                Playlist playlist = _playlists[i];

                if (Directory.Exists(playlist.Directory) == false)
                {
                    //Directory was deleted
                    libraryInfo.Append("Removed: " + playlist.Title + "\r\n");

                    //Remove associated songs
                    foreach (Song removeSong in playlist.Songs)
                    {
                        _songs.Remove(removeSong);
                    }
                    _playlists.Remove(playlist);

                    //Decrement our counter
                    i--;
                }
                else
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(playlist.Directory);
                    // Only the folder's own LastWriteTime is compared, so changes inside nested
                    // subfolders may not be noticed.
                    if (playlist.LastModified < directoryInfo.LastWriteTime)
                    {
                        //See folder was changed since last library refresh. Reset the playlist's songs list
                        foreach (Song removeSong in playlist.Songs)
                        {
                            _songs.Remove(removeSong);
                        }
                        playlist.Songs.Clear();

                    }

                } 
            }

            //Scan for new or updated playlists, and update current playlists if they are newer (songs added, etc)
            foreach (DirectoryInfo dir in dirInfoSub)
            {
                // Get a playlist that matches this directory
                Playlist existingPlaylist = GetPlaylistByDirectory(dir.FullName);

                //If the playlist exists and has already been scanned, ignore
                if (existingPlaylist != null &&
                    existingPlaylist.LastModified >= dir.LastWriteTime)
                {
                    continue;
                }

                //Create a new playlist if we need to
                Playlist playlist = null;
                if (existingPlaylist != null && existingPlaylist.LastModified < dir.LastWriteTime)
                {
                    //existing playlist, and it's been updated
                    playlist = existingPlaylist;
                }
                else if (existingPlaylist == null)
                {
                    playlist = new Playlist();
                }

                playlist.Title = dir.Name;
                playlist.Directory = dir.FullName;

                // Search for the MP3s in the playlist directory
                FileInfo[] fileInfos;
                try
                {
                    // The search includes subfolders, so an album split into disc subfolders
                    // becomes one playlist.
                    fileInfos = dir.GetFiles("*.mp3", SearchOption.AllDirectories);
                }
                catch (Exception ex)
                {
                    libraryInfo.Append(dir.Name + " couldn't be accessed (" + ex.Message + ")");
                    continue;
                }
                // Set only once the folder was read, so a failed read is tried again next refresh.
                playlist.LastModified = dir.LastWriteTime;
                
                // Sort the MP3s by filename
                List<string> fileList = new List<string>();
                foreach (FileInfo file in fileInfos)
                {
                    fileList.Add(file.FullName);
                }
                // An ordinal-style sort by full path sets the album track order. Names without
                // zero-padding can sort as 1, 10, 2.
                fileList.Sort();
                
                // Add sorted list of files
                foreach (string fileName in fileList)
                {
                    Song song = AddSongToLibrary(fileName);

                    // Add song to playlist
                    playlist.Songs.Add(song);
                }

                // If there's a cover image, add it
                if (File.Exists(dir.FullName + "\\cover.jpg"))
                {
                    playlist.HasCoverImage = true;
                }

                // Add to the library
                if (existingPlaylist == null)
                {
                    // No PlaylistAdded event is raised during a refresh. Listeners learn of new
                    // playlists from the progress and completed events.
                    AddPlaylistToLibrary(ref playlist, false);
                    libraryInfo.Append("New: " + playlist.Title + "\r\n");
                }
                else
                {
                   libraryInfo.Append("Updated: " + playlist.Title + "\r\n");
                }

                //Throw our update event
                LibraryRefreshProgress(dir.Name);
            }

            RenumberIds();
            LibraryRefreshCompleted(libraryInfo.ToString());

        }

         /// <summary>
        /// Add a song to the library
        /// </summary>
        /// <param name="filename">path to the song</param>
        /// <returns>Song</returns>
        public Song AddSongToLibrary(string filename)
        {
            //Parse MP3 information
            MP3File mp3 = new MP3File();
            Song song = new Song();

            song.Filename = filename;

            //Open mp3 file
            mp3.LoadInfo(filename);
            // With tags, DisplayText becomes "Artist - Title". Without a title, the file name with
            // its extension is used.
            if (mp3.Title != "")
            {
                song.DisplayText = mp3.Artist + " - " + mp3.Title;
                song.Title = mp3.Title;
            }
            else
            {
                //This is annoying, there are mp3 files with
                //no tag information at all. Make tag info
                //equal to filename
                song.Title = new FileInfo(filename).Name;
                song.DisplayText = song.Title;
            }

            song.Artist = mp3.Artist;
            song.Length = mp3.Length;
            song.Bitrate = mp3.Bitrate;

            //Finally, add song to library
            this.AddSongToLibrary(ref song);
            return song;
        }

        /// <summary>
        /// Add a song to the library
        /// </summary>
        /// <param name="song">Song object to add</param>
        public void AddSongToLibrary(ref Song song)
        {
            // Id is the list position; removals and sorting renumber the Ids (RenumberIds).
            song.Id = _songs.Count;
            _songs.Add(song);
        }

        /// <summary>
        /// Add a playlist to the library
        /// </summary>
        /// <param name="newPlaylist">Playlist object to add</param>
        /// <param name="throwEvent">Raise the PlaylistAdded event (used internally)</param>
        public void AddPlaylistToLibrary(ref Playlist newPlaylist, bool throwEvent)
        {
            newPlaylist.Id = _playlists.Count;
            _playlists.Add(newPlaylist);

            if (throwEvent == true)
            {
                this.PlaylistAdded(newPlaylist);
            }
        }

        /// <summary>
        /// Remove a playlist from the library
        /// </summary>
        /// <param name="playlist">Playlist object to remove</param>
        public void RemovePlaylistFromLibrary(Playlist playlist)
        {
            //Remove associated songs
            foreach (Song removeSong in playlist.Songs)
            {
                _songs.Remove(removeSong);
            }
            _playlists.Remove(playlist);
            RenumberIds();

            PlaylistRemoved(playlist);
        }
        #endregion

        #region Misc Helper Functions
        public static string SecondsToMinsSecs(int seconds)
        {
            // Only minutes and seconds are kept, so hours are dropped. For example, 3725 seconds
            // shows as "02:05".
            seconds %= 86400;
            seconds %= 3600;
            int minutes = seconds / 60;
            seconds %= 60;
            return minutes.ToString("00") + ":" + seconds.ToString("00");
        }
        #endregion

        #region File I/O

        /// <summary>
        /// Save the library to an XML file
        /// </summary>
        /// <param name="filename">Filename to save</param>
        public void SaveToXMLFile(string filename)
        {
            XmlWriter xmlWriter = XmlWriter.Create(filename);
            

            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("Library");


            //Playlists
            xmlWriter.WriteStartElement("Playlists");
            foreach (Playlist p in _playlists)
            {
                xmlWriter.WriteStartElement("Playlist");

                xmlWriter.WriteStartAttribute("Path");
                xmlWriter.WriteValue(p.Directory);
                xmlWriter.WriteEndAttribute();

                xmlWriter.WriteStartAttribute("LastModified");
                xmlWriter.WriteValue(p.LastModified);
                xmlWriter.WriteEndAttribute();

                //Songs
                foreach (Song s in p.Songs)
                {
                    xmlWriter.WriteStartElement("Track");

                    xmlWriter.WriteStartAttribute("DisplayText");
                    xmlWriter.WriteValue(s.DisplayText);
                    xmlWriter.WriteEndAttribute();

                    xmlWriter.WriteStartAttribute("Title");
                    xmlWriter.WriteValue(s.Title);
                    xmlWriter.WriteEndAttribute();

                    xmlWriter.WriteStartAttribute("Artist");
                    xmlWriter.WriteValue(s.Artist);
                    xmlWriter.WriteEndAttribute();

                    xmlWriter.WriteStartAttribute("Length");
                    xmlWriter.WriteValue(s.Length);
                    xmlWriter.WriteEndAttribute();

                    // Store the song path relative to the playlist directory
                    xmlWriter.WriteStartAttribute("Path");
                    // Song paths are stored relative to the playlist folder, so every song must
                    // sit under its playlist's Directory.
                    xmlWriter.WriteValue(s.Filename.Substring(p.Directory.Length));
                    xmlWriter.WriteEndAttribute();

                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();


            //Bookmarks
            xmlWriter.WriteStartElement("Bookmarks");
            foreach (Bookmark b in _bookmarks)
            {
                xmlWriter.WriteStartElement("Bookmark");

                xmlWriter.WriteStartAttribute("Title");
                xmlWriter.WriteValue(b.Title);
                xmlWriter.WriteEndAttribute();

                xmlWriter.WriteStartAttribute("Filename");
                xmlWriter.WriteValue(b.Filename);
                xmlWriter.WriteEndAttribute();

                xmlWriter.WriteStartAttribute("Position");
                // Stored as text, and read back with int.Parse when the library loads.
                xmlWriter.WriteValue(b.Position.ToString());
                xmlWriter.WriteEndAttribute();

                xmlWriter.WriteEndElement();

            }
            xmlWriter.WriteEndElement();



            xmlWriter.WriteEndElement();

            // Close flushes the file. An exception before this point leaves the writer open and
            // the file incomplete.
            xmlWriter.Close();

        }

        public void LoadFromXMLFile(string filename)
        {
            // A missing file is not an error: the library stays as it is. Loaded items are added
            // to the existing lists, not swapped in.
            if (File.Exists(filename) == false)
                return;

            XmlDocument XmlDoc = new XmlDocument();
            // Turning off the resolver stops external entities and DTDs from being fetched while
            // loading.
            XmlDoc.XmlResolver = null;
            XmlDoc.Load(filename);

            //First, build our list of playlists
            XmlNodeList playlistNodes = XmlDoc.SelectNodes("//Library//Playlists//Playlist");

            foreach (XmlNode playlistNode in playlistNodes)
            {
                //Load the playlist
                Playlist playlist = new Playlist();

                playlist.Directory = playlistNode.Attributes["Path"].Value;
                playlist.Title = new DirectoryInfo(playlist.Directory).Name;
                // Saved through XmlWriter.WriteValue(DateTime), which writes an XML date format
                // that DateTime.Parse reads back.
                playlist.LastModified = DateTime.Parse(playlistNode.Attributes["LastModified"].Value);
                // If there's a cover image, add it
                if (File.Exists(playlist.Directory + "\\cover.jpg"))
                {
                    playlist.HasCoverImage = true;
                }

                //Now, read all the songs in that playlist
                foreach (XmlNode playlistSongNode in playlistNode.ChildNodes)
                {
                    Song song = new Song();
                    song.Length = int.Parse(playlistSongNode.Attributes["Length"].Value);
                    song.DisplayText = playlistSongNode.Attributes["DisplayText"].Value;
                    song.Artist = playlistSongNode.Attributes["Artist"].Value;
                    song.Title = playlistSongNode.Attributes["Title"].Value;
                    // This rebuilds the absolute path from the relative path that SaveToXMLFile
                    // wrote.
                    song.Filename = playlist.Directory + playlistSongNode.Attributes["Path"].Value;

                    //Add the track to the library and the playlist
                    this.AddSongToLibrary(ref song);
                    playlist.Songs.Add(song);
                }

                AddPlaylistToLibrary(ref playlist,false);


            }


            //Now load the bookmarks
            XmlNodeList bookmarkNodes = XmlDoc.SelectNodes("//Library//Bookmarks//Bookmark");

            if (bookmarkNodes != null)
            {
                foreach (XmlNode bookmarkNode in bookmarkNodes)
                {
                    Bookmark b = new Bookmark();
                    b.Title = bookmarkNode.Attributes["Title"].Value;
                    b.Position = int.Parse(bookmarkNode.Attributes["Position"].Value);
                    b.Filename = bookmarkNode.Attributes["Filename"].Value;
                    

                    this.AddBookmark(b);
                }    
            }

        }
        #endregion

        #region Miscellaneous

        public void SortPlaylists(SortType type)
        {
            if (type == SortType.Date)
                _playlists.Sort(new SortByCreatedDate());
            else
                _playlists.Sort(); //Use default Playlist IComparable interface
            RenumberIds();
        }

        /// <summary>
        /// Song and playlist Ids are their list positions, which the views use as row indices.
        /// </summary>
        private void RenumberIds()
        {
            for (int i = 0; i < _songs.Count; i++)
                _songs[i].Id = i;
            for (int i = 0; i < _playlists.Count; i++)
                _playlists[i].Id = i;
        }

        /// <summary>
        /// Return a string for the status bar
        /// </summary>
        /// <returns>string containing basic library info</returns>
        public string GetStatusString()
        {
            return _playlists.Count.ToString() + " playlists, " + _songs.Count.ToString() + " songs";
        }
        #endregion



        #region Enums
        public enum PlayerState { Stopped = 0, Paused = 1, Running = 2}
        public enum PlayMode { Random = 0, Album = 1, Sequential = 2 };
        public enum SortType { Title = 0, Date = 1 };
        #endregion


        public Playlist GetPlaylistContainingSong(Song song)
        {
            foreach (Playlist p in this._playlists)
            {
                // This is a plain prefix test. A folder whose name begins with another folder's
                // name can match the wrong playlist.
                if (song.Filename.StartsWith(p.Directory))
                    return p;
            }

            return null;
        }

        public void AddBookmark(Bookmark b)
        {
            this._bookmarks.Add(b);
        }

        public void RemoveBookmark(Bookmark b)
        {
            this._bookmarks.Remove(b);
        }
    }
}
