/*
 * The main player window ties one shared DirectXMediaPlayer to a song list, a playlist list,
 * playback buttons, a position slider and a status strip. On load it subscribes to the player's
 * events, fills the two rotators, shows itself, loads plug-ins and copies saved settings into the
 * player. It then either reads Library.xml and runs an update refresh, or asks for settings first
 * and runs a full refresh. Refresh and playback events rebuild or update the lists, with some
 * handlers marshalling onto the UI thread. Throughout, a row's index in lvMusic or lvPlaylists is
 * used as the song's or playlist's index or Id, because both lists are filled in the player's own
 * order; the library is written back to Library.xml when the form is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SoundBox.NET
{
    public class frmMain : Form
    {
        /// <summary>
        /// Comes from DirectXMediaPlayer.GetInstance in frmMain_Load and is null before then, so
        /// every handler that touches it depends on Load having run.
        /// </summary>
        private DirectXMediaPlayer player;
        /// <summary>
        /// Created in frmMain_Load, handed to each settings dialog, and disposed in
        /// frmMain_Disposed.
        /// </summary>
        private PluginManager _plugins;
        /// <summary>
        /// True while a mouse button is held on sliderPos, so player_TrackPositionChanged leaves
        /// the slider alone and the user's drag is not overwritten; MouseUp sends the chosen value
        /// to the player and clears it.
        /// </summary>
        private bool _changingSongPosition;

        /// <summary>
        /// Parameterless delegate used only to wrap the anonymous block that
        /// player_LibraryRefreshBegin passes to Invoke.
        /// </summary>
        private delegate void UpdateFormControlsDelegate();

        public frmMain()
        {
            InitializeComponent();

            // These handlers are attached here rather than in InitializeComponent, so they are
            // live before Load runs.
            this.Resize += new EventHandler(frmMain_Resize);
            this.Disposed += new EventHandler(frmMain_Disposed);
            lvMusic.DoubleClick += new EventHandler(lvMusic_DoubleClick);
            lvPlaylists.DoubleClick += new EventHandler(lvPlaylists_DoubleClick);
            lvPlaylists.MouseClick += new MouseEventHandler(lvPlaylists_MouseClick);
            sliderPos.MouseDown += new MouseEventHandler(sliderPos_MouseDown);
            sliderPos.MouseUp += new MouseEventHandler(sliderPos_MouseUp);
            txtSearch.KeyPress += new KeyPressEventHandler(txtSearch_KeyPress);
            lvMusic.MouseClick += new MouseEventHandler(lvMusic_MouseClick);

            Control.CheckForIllegalCrossThreadCalls = false;
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // Every call to GetInstance yields the same player, so this form and the search dialog
            // work on one library.
            player = DirectXMediaPlayer.GetInstance();

            // Reading Handle creates the window handle if it does not exist yet, so the player
            // gets a valid owner even though the form is not shown until later.
            DirectXMediaPlayer.ParentWindowHandle = this.Handle;

            //player events...
            player.SongStarted += new SongStartedHandler(player_SongPlaybackStarted);
            player.TrackPositionChanged += new TrackPositionChangedHandler(player_TrackPositionChanged);
            player.PlaylistStarted += new PlaylistStartedHandler(player_PlaylistStarted);
            player.LibraryRefreshBegin += new LibraryRefreshBeginHandler(player_LibraryRefreshBegin);
            player.LibraryRefreshProgress += new LibraryRefreshProgressHandler(player_LibraryRefreshProgress);
            player.LibraryRefreshCompleted += new LibraryRefreshCompletedHandler(player_LibraryRefreshCompleted);
            player.PlaylistAdded += new PlaylistAddedHandler(player_PlaylistAdded);
            player.PlaylistRemoved += new PlaylistRemovedHandler(player_PlaylistRemoved);

            playModeRotator.ChoiceChanged += new ChoiceChangedHandler(playModeRotator_ChoiceChanged);

            // These three strings must match the case labels in playModeRotator_ChoiceChanged and
            // the values set back in player_SongPlaybackStarted.
            List<string> choices = new List<string>();
            choices.Add("Random");
            choices.Add("Album");
            choices.Add("Ordered");

            playModeRotator.SetChoices(choices);

            //show playlists rotator
            showPlaylistsRotator.ChoiceChanged += new ChoiceChangedHandler(showPlaylistsRotator_ChoiceChanged);
            // "Hide" is the value showPlaylistsRotator_ChoiceChanged tests; anything else gives
            // the wide layout.
            choices = new List<string>();
            choices.Add("Show");
            choices.Add("Hide");
            showPlaylistsRotator.SetChoices(choices);

            // The window is shown before plug-in loading, the settings dialog and the library
            // refresh below, so it is already on screen while they run.
            this.Show();

            //Load in plugins
            _plugins = new PluginManager();
            // Native libraries beside a plug-in are found only through a path in this system's form.
            _plugins.LoadPlugins(System.IO.Path.Combine(Application.StartupPath, "Plugins"));

            //Setup configuration settings
            player.LibraryRootFolder = SoundsNET.Default.LibraryRootFolder;
            player.CacheNetworkFiles = SoundsNET.Default.CacheNetworkFiles;
            player.CacheFolder = SoundsNET.Default.CacheFolder;
            
            // With a saved root folder, the stored library is read and then refreshed with true,
            // the same call the Update Refresh menu item makes.
            if (player.LibraryRootFolder != "")
            {
                player.LoadFromXMLFile(Application.StartupPath + "\\Library.xml");
                player.RefreshLibrary(true);
            }
            else
            {
                //have never entered a value before so show the settings dialog now
                frmSettings settings = new frmSettings(_plugins);
                // Modal, so the root folder is read back only after the user closes the dialog.
                settings.ShowDialog();
                player.LibraryRootFolder = SoundsNET.Default.LibraryRootFolder;
                // False is the full refresh used by the Full Refresh menu item, as there is no
                // saved library to update.
                player.RefreshLibrary(false);
            }

            //Size the columns based on the size of the form
            this.OnResize(e);
        }

        private void lvMusic_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The menu opens only when a row is selected, which is what lets its Play, Go to
                // Playlist and Properties handlers read SelectedIndices[0].
                if (lvMusic.SelectedIndices.Count > 0)
                {
                    contextMenuSong.Show(Cursor.Position.X, Cursor.Position.Y);
                }
            }
        }

        private void playModeRotator_ChoiceChanged()
        {
            // Starts as the enum's zero value, which is what gets assigned if SelectedChoice
            // matches none of the three cases.
            DirectXMediaPlayer.PlayMode newMode = new DirectXMediaPlayer.PlayMode();
            switch (playModeRotator.SelectedChoice)
            {
                case "Random":
                    newMode = DirectXMediaPlayer.PlayMode.Random;
                    break;
                case "Album":
                    newMode = DirectXMediaPlayer.PlayMode.Album;
                    break;
                case "Ordered":
                    newMode = DirectXMediaPlayer.PlayMode.Sequential;
                    break;
            }

            player.Mode = newMode;
        }

        private void showPlaylistsRotator_ChoiceChanged()
        {
            // The widths are for the designer's font (6x13); the form is scaled to the one in use.
            float scale = CurrentAutoScaleDimensions.Width / 6F;
            if (showPlaylistsRotator.SelectedChoice == "Hide")
            {
                // For example, with a 7-pixel-wide font the scale is 7/6, so Hide gives 431 and
                // Show gives 980 pixels.
                Width = (int)(370 * scale);
            }
            else
            {
                Width = (int)(840 * scale);
            }
        }

        private void frmMain_Disposed(object sender, EventArgs e)
        {
            // The library is saved before the plug-ins are disposed.
            player.SaveToXMLFile(Application.StartupPath + "\\Library.xml");
            _plugins.Dispose();
        }
        private void txtSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Return)
            {
                // Enter opens the search dialog modally with the typed text; other keys pass
                // through untouched.
                frmSearch searchForm = new frmSearch(ref player, txtSearch.Text);
                searchForm.ShowDialog();

            }
        }

        private void lvPlaylists_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (lvPlaylists.SelectedIndices.Count > 0)
                {
                    this.contextMenuPlaylist.Show(Cursor.Position.X, Cursor.Position.Y);
                }
            }
        }

        private void lvPlaylists_DoubleClick(object sender, EventArgs e)
        {
            //play the playlist which was double clicked
            player.PlayPlaylist(player.Playlists[lvPlaylists.SelectedIndices[0]]);
        }

        private void sliderPos_MouseUp(object sender, MouseEventArgs e)
        {
            // The slider runs from 0 to the song's Length plus one, the same units
            // SecondsToMinsSecs formats, so its value can be written straight to the player's
            // position.
            player.CurrentTrackPosition = sliderPos.Value;
            _changingSongPosition = false;
        }
        private void sliderPos_MouseDown(object sender, MouseEventArgs e)
        {
            _changingSongPosition = true;
        }

        private void lvMusic_DoubleClick(object sender, EventArgs e)
        {
            //play the song which was double clicked
            player.Play(lvMusic.SelectedIndices[0]);
        }
        private void frmMain_Resize(object sender, EventArgs e)
        {
            //resize the lvMusic song column to fit the screen
            lvMusic.Columns[0].Width = (lvMusic.Width - 71);
        }

        private void cmdPrev_Click(object sender, EventArgs e)
        {
            player.PlayPreviousSong();
        }
 
        private void cmdPlay_Click(object sender, EventArgs e)
        {
            // The play button resumes the player instead of starting a chosen song; a new song
            // starts from a double-click or the Play menu item.
            player.Resume();
        }

        private void cmdPause_Click(object sender, EventArgs e)
        {
            player.Pause();
        }

        private void cmdStop_Click(object sender, EventArgs e)
        {
            player.Stop();
        }

        private void cmdNext_Click(object sender, EventArgs e)
        {
            player.PlayNextSong();
        }

        private void lvMusic_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void goToSongsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //goto the song which is selected in the playlist view
            Playlist p = player.Playlists[lvPlaylists.SelectedIndices[0]];
            // An empty playlist leaves the song list unchanged.
            if (p.Songs.Count > 0)
            {
                lvMusic.EnsureVisible(p.Songs[0].Id);
                lvMusic.Items[p.Songs[0].Id].Selected = true;
            }
        }

        private void iconsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            lvPlaylists.View = View.LargeIcon;
        }

        private void detailsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            lvPlaylists.View = View.Details;
        }

        private void tilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            lvPlaylists.View = View.Tile;
        }

        private void fullRefreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // False requests the full refresh and true (below) the update refresh, matching the
            // menu captions.
            player.RefreshLibrary(false);
        }

        private void updateRefreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            player.RefreshLibrary(true);
        }

        private void statustoolStripLabel1_Click(object sender, EventArgs e)
        {

        }

        private void playToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reuses the double-click path, so the selected row plays exactly as on a
            // double-click.
            lvMusic_DoubleClick(sender, e);
        }

        private void goToPlaylistToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Song song = player.Songs[lvMusic.SelectedIndices[0]];
            // A null result, when no playlist holds the song, leaves the playlist view unchanged.
            Playlist playlist = player.GetPlaylistContainingSong(song);
            if (playlist != null)
            {
                // The playlist's Id is taken as its row in lvPlaylists.
                lvPlaylists.Items[playlist.Id].Selected = true;
                lvPlaylists.Items[playlist.Id].EnsureVisible();
            }
        }

        private void propertiesToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The song is fetched by row index and its file opened in a non-modal properties
            // window.
            frmMP3Properties props = new frmMP3Properties(player.GetSong(lvMusic.SelectedIndices[0]).Filename);
            props.Show();
        }

        private void toolStripSettingsButton_Click(object sender, EventArgs e)
        {
        }

        //A new Playlist is now playing.
        private void player_PlaylistStarted()
        {
        }


        //The library is now refreshing
        private void player_LibraryRefreshBegin(int nbrPlaylists)
        {
            // The cursor is set before the Invoke branch, so this line runs on whichever thread
            // raised the event.
            this.Cursor = Cursors.AppStarting;

            if (this.InvokeRequired)
            {
                this.Invoke(new UpdateFormControlsDelegate(delegate
                {
                    progressToolStrip.Visible = true;
                    updateStatusToolStripLabel.Visible = true;
                    // With Step 1, each progress event moves the bar one place; for example, 40
                    // playlists fill the bar after 40 progress events.
                    progressToolStrip.Maximum = nbrPlaylists;
                    progressToolStrip.Value = 0;
                    updateStatusToolStripLabel.Text = "";
                }));
            }
            else
            {
                progressToolStrip.Visible = true;
                updateStatusToolStripLabel.Visible = true;
                progressToolStrip.Maximum = nbrPlaylists;
                progressToolStrip.Value = 0;
                updateStatusToolStripLabel.Text = "";
            }

            // Lets pending paint messages run so the bar and label appear straight away.
            Application.DoEvents();
        }


        //Library refresh progress
        private void player_LibraryRefreshProgress(string currentPlaylist)
        {
            progressToolStrip.PerformStep();
            updateStatusToolStripLabel.Text = currentPlaylist;

            Application.DoEvents();
            
            // Auto start can begin playback while the refresh is still running; each later
            // progress event calls PlayNextSong only if the player reports Stopped again.
            if (SoundsNET.Default.AutoStart == true && player.GetCurrentState() == DirectXMediaPlayer.PlayerState.Stopped)
            {
                player.PlayNextSong();
            }

            
        }
        //Library refresh complete
        private void player_LibraryRefreshCompleted(string info)
        {
            // The refresh thread has no message loop: the summary box is made and shown on the UI
            // thread.
            if (this.InvokeRequired)
            {
                // Re-enters this method on the UI thread with the same text and returns, so the
                // body below runs once and only there.
                this.Invoke(new LibraryRefreshCompletedHandler(player_LibraryRefreshCompleted), info);
                return;
            }
            this.Cursor = Cursors.Default;
            statusToolStripLabel.Text = player.GetStatusString();

            progressToolStrip.Visible = false;
            updateStatusToolStripLabel.Visible = false;

            // Both lists are rebuilt from the player's refreshed collections, songs first, so row
            // indices line up with Ids again.
            RefreshSongsDisplay();
            RefreshPlaylistsDisplay();

            // An empty info string means there is no summary, so no box appears.
            if (info != "")
            {
                frmBigMessageBox mb = new frmBigMessageBox(info, "Library Refeshed");
                mb.Show();
            }

            // A refresh with no new or changed playlist reports no progress, so auto start is
            // also checked here.
            if (SoundsNET.Default.AutoStart == true && player.GetCurrentState() == DirectXMediaPlayer.PlayerState.Stopped)
            {
                player.PlayNextSong();
            }
        }

        //A new Song is now playing.
        private void player_SongPlaybackStarted(Song song)
        {
            // Songs start from the plug-ins' threads and at a track's end too; Mono's controls are
            // only set on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new SongStartedHandler(player_SongPlaybackStarted), song);
                return;
            }
            // adjust song position slider
            sliderPos.Value = 0;
            // For example, a 215-second song gives the range 0 to 216, so a reported position
            // equal to the full length still fits within Maximum.
            sliderPos.Maximum = song.Length + 1;
            lblPosition.Text = "00:00";

            //wire in the selection the currently playing song (a song started during a refresh
            // may have no row yet)
            if (song.Id < lvMusic.Items.Count)
            {
                // Selecting the row by the song's Id, with HideSelection off, keeps the playing
                // song highlighted even when the list has no focus.
                lvMusic.Items[song.Id].Selected = true;
                lvMusic.EnsureVisible(song.Id);
            }

            this.Text = song.DisplayText;

            //set the information panel with information about the currently playing mp3
            MP3File mp3 = new MP3File();
            // The file is read on every song start to fill the bitrate label.
            mp3.LoadInfo(song.Filename);
            lblBitrate.Text = mp3.Bitrate.ToString() + "kbps";

            //update the play mode display
            DirectXMediaPlayer.PlayMode mode = player.Mode;
            // This reverses the mapping in playModeRotator_ChoiceChanged, keeping the rotator text
            // in step with player.Mode.
            if (mode == DirectXMediaPlayer.PlayMode.Random)
            {
                playModeRotator.SelectedChoice = "Random";
            }
            else if (mode == DirectXMediaPlayer.PlayMode.Album)
            {
                playModeRotator.SelectedChoice = "Album";
            }
            else if (mode == DirectXMediaPlayer.PlayMode.Sequential)
            {
                playModeRotator.SelectedChoice = "Ordered";
            }

            Playlist p = player.GetPlaylistContainingSong(song);
            if (p != null && p.Id < lvPlaylists.Items.Count)
            {
                // The cover shown is taken from the playlist row's ImageIndex; the guard skips it
                // while RefreshPlaylistsDisplay has not yet made the row.
                imgCurrentPlaylist.Image = imgPlaylists.Images[lvPlaylists.Items[p.Id].ImageIndex];
            }
        }

        //The position of the track has changed.
        private void player_TrackPositionChanged(int newPosition, string newText)
        {
            //displays the current play position
            if (!_changingSongPosition)
                sliderPos.Value = newPosition;

            // The time label keeps updating even while the slider is being dragged.
            lblPosition.Text = newText;
        }


        //A Playlist was Removed... 
        private void player_PlaylistRemoved(Playlist removedPlaylist)
        {
            // The removed playlist itself is not used; both lists are rebuilt from the player so
            // that row indices still match Ids.
            RefreshSongsDisplay();
            RefreshPlaylistsDisplay();
        }

        //A new Playlist was Added...
        private void player_PlaylistAdded(Playlist newPlaylist)
        {
            RefreshSongsDisplay();
            RefreshPlaylistsDisplay();
        }


        //Puts the list of songs and their lengths in the listbox
        public void RefreshSongsDisplay()
        {
            // Row i holds player.Songs[i], showing its display text and its formatted length in
            // the right-aligned column.
            lvMusic.Items.Clear();
            lvMusic.BeginUpdate();
            foreach (Song song in player.Songs)
            {
                ListViewItem item = new ListViewItem(new string[] { song.DisplayText,
                        DirectXMediaPlayer.SecondsToMinsSecs(song.Length) });
                lvMusic.Items.Add(item);

            }
            lvMusic.EndUpdate();
        }

        public void RefreshPlaylistsDisplay()
        {
            // The wait cursor covers the cover-image loading below, which can read files over the
            // network.
            this.Cursor = Cursors.WaitCursor;

            lvPlaylists.Items.Clear();
            lvPlaylists.BeginUpdate();
            // The covers of the last build are dropped; the default image 0 stays.
            while (imgPlaylists.Images.Count > 1)
                imgPlaylists.Images.RemoveAt(1);
            foreach (Playlist playlist in player.Playlists)
            {

                // Only the title is given; the second column stays empty.
                ListViewItem item = new ListViewItem(new string[] { playlist.Title });

                if (playlist.HasCoverImage)
                {
                    try
                    {
                        //have to cache to local folder as cannot access image from network file
                        // The file's bitmap is copied and released, so the cover file is not kept
                        // open.
                        using (Bitmap bmp = new Bitmap(player.CacheNetworkFile(System.IO.Path.Combine(playlist.Directory, "cover.jpg"))))
                            imgPlaylists.Images.Add(new Bitmap(bmp));
                        // The cover just added is the last image; for example, if the third cover
                        // is added after the default, the images run from 0 to 3 and the row gets
                        // index 3.
                        item.ImageIndex = imgPlaylists.Images.Count - 1;
                    }
                    catch (Exception)
                    {
                        // Any failure while caching or loading the cover leaves the row on the
                        // default image 0.
                        item.ImageIndex = 0;
                    }

                }
                else
                {
                    item.ImageIndex = 0;
                }
                
                lvPlaylists.Items.Add(item);
            }
            lvPlaylists.EndUpdate();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Returning true marks the key as handled here; returning false passes it on. Because
        /// keyData is compared exactly, Shift+C or Ctrl+Left do not match. For example, Left at
        /// position 30 moves playback to 25.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            //let typing reach the search box and playlists
            if (txtSearch.Focused || lvPlaylists.Focused)
                return false;

            // A KeyDown event won't detect these navigational elements without this override
            if (keyData == Keys.C)
                cmdPause.PerformClick();
            else if (keyData == Keys.Z)
                cmdPrev.PerformClick();
            else if (keyData == Keys.B)
                cmdNext.PerformClick();
            else if (keyData == Keys.Left)
                player.CurrentTrackPosition -= 5;
            else if (keyData == Keys.Right)
                player.CurrentTrackPosition += 5;
            else
                return false;
            // Reached only when one of the five keys was acted on.
            return true;
        }
        
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Modal, so the settings below are read only once the user has closed the dialog.
            frmSettings settings = new frmSettings(_plugins);
            settings.ShowDialog();
            player.CacheNetworkFiles = SoundsNET.Default.CacheNetworkFiles;
            player.CacheFolder = SoundsNET.Default.CacheFolder;

            // A full refresh runs only when the root folder actually changed; changing only the
            // cache options triggers no refresh.
            if (player.LibraryRootFolder != SoundsNET.Default.LibraryRootFolder)
            {
                player.LibraryRootFolder = SoundsNET.Default.LibraryRootFolder;
                player.RefreshLibrary(false);
            }
        }

        /// <summary>
        /// This and the four handlers below repeat the playlist-view and refresh actions for the
        /// main form menu.
        /// </summary>
        private void detailsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            lvPlaylists.View = View.Details;
        }

        private void iconsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            lvPlaylists.View = View.LargeIcon;
        }

        private void tilesToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            lvPlaylists.View = View.Tile;
        }

        private void fullRefreshToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            player.RefreshLibrary(false);
        }

        private void updateRefreshToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            player.RefreshLibrary(true);
        }

        private void titleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The two sort items act as a pair, and the playlist rows are rebuilt so row indices
            // follow the new order.
            dateCreatedToolStripMenuItem.Checked = false;
            player.SortPlaylists(DirectXMediaPlayer.SortType.Title);
            RefreshPlaylistsDisplay();
        }

        private void dateCreatedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            titleToolStripMenuItem.Checked = false;
            player.SortPlaylists(DirectXMediaPlayer.SortType.Date);
            RefreshPlaylistsDisplay();

        }

        private void downloadCoverArtToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Hyphens become spaces and the result is escaped, so "A-B C" becomes "A%20B%20C" in
            // the query sent to the external browser.
            string searchCriteria = player.Playlists[lvPlaylists.SelectedItems[0].Index].Title;
            searchCriteria = searchCriteria.Replace("-", " ");

            System.Diagnostics.Process.Start("iexplore.exe", @"http://shopping.yahoo.com/search/music?p=" + Uri.EscapeDataString(searchCriteria) + "&f=all");
        }

        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Playlist p = player.Playlists[lvPlaylists.SelectedIndices[0]];
            // The properties are shown in a non-modal box built from the selected playlist's
            // title, folder, song count and modification time.
            new frmBigMessageBox("Title: " + p.Title + "\r\nFolder: " + p.Directory + "\r\nSongs: " + p.Songs.Count +
                "\r\nLast modified: " + p.LastModified, "Playlist Properties").Show();
        }
        
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string aboutText = "SoundBox.NET v2.1\n\n(A free audio player written in c#)  \n\nFor Plugins and new versions visit http://www.audioplayer.example";
            MessageBox.Show(aboutText, "SoundBox.NET", MessageBoxButtons.OK, MessageBoxIcon.Information);

        }

        /// <summary>
        /// Owns the context menus, image list and tooltip, which Dispose releases.
        /// </summary>
        private IContainer components;
        private Button cmdPrev;
        private Button cmdPlay;
        private Button cmdPause;
        private Button cmdStop;
        private Button cmdNext;
        private ListView lvMusic;
        private TrackBar sliderPos;
        private Label lblPosition;
        private TextBox txtSearch;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ListView lvPlaylists;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ImageList imgPlaylists;
        private ContextMenuStrip contextMenuPlaylist;
        private ToolStripMenuItem refreshToolStripMenuItem;
        private ToolStripMenuItem downloadCoverArtToolStripMenuItem;
        private ToolStripMenuItem goToSongsToolStripMenuItem;
        private ToolStripMenuItem propertiesToolStripMenuItem;
        private Label lblBitrate;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel statusToolStripLabel;
        private ToolStripProgressBar progressToolStrip;
        private ToolStripStatusLabel updateStatusToolStripLabel;
        private ContextMenuStrip contextMenuSong;
        private ToolStripMenuItem playToolStripMenuItem;
        private ToolStripMenuItem goToPlaylistToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem propertiesToolStripMenuItem1;
        private ChoiceRotater playModeRotator;
        private ToolTip toolTip1;
        private Label label1;
        private ChoiceRotater showPlaylistsRotator;
        private Label label2;
        private Label label3;
        private ContextMenuStrip contextMenuMain;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem playlistsViewToolStripMenuItem;
        private ToolStripMenuItem detailsToolStripMenuItem1;
        private ToolStripMenuItem iconsToolStripMenuItem1;
        private ToolStripMenuItem tilesToolStripMenuItem1;
        private ToolStripMenuItem libraryToolStripMenuItem;
        private ToolStripMenuItem fullRefreshToolStripMenuItem1;
        private ToolStripMenuItem updateRefreshToolStripMenuItem1;
        private ToolStripMenuItem sortByToolStripMenuItem1;
        private ToolStripMenuItem titleToolStripMenuItem;
        private ToolStripMenuItem dateCreatedToolStripMenuItem;
        private PictureBox imgCurrentPlaylist;
        private ToolStripMenuItem aboutToolStripMenuItem;

        /// <summary>
        /// Releases the designer's components before the base form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out every control. Image 0 of imgPlaylists, loaded from resources, is
        /// the default cover that RefreshPlaylistsDisplay keeps and falls back to.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmMain));
            this.cmdPrev = new Button();
            this.cmdPlay = new Button();
            this.cmdPause = new Button();
            this.cmdStop = new Button();
            this.cmdNext = new Button();
            this.lvMusic = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.contextMenuSong = new ContextMenuStrip(this.components);
            this.playToolStripMenuItem = new ToolStripMenuItem();
            this.goToPlaylistToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.propertiesToolStripMenuItem1 = new ToolStripMenuItem();
            this.sliderPos = new TrackBar();
            this.lblPosition = new Label();
            this.txtSearch = new TextBox();
            this.lvPlaylists = new ListView();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.contextMenuPlaylist = new ContextMenuStrip(this.components);
            this.refreshToolStripMenuItem = new ToolStripMenuItem();
            this.downloadCoverArtToolStripMenuItem = new ToolStripMenuItem();
            this.goToSongsToolStripMenuItem = new ToolStripMenuItem();
            this.propertiesToolStripMenuItem = new ToolStripMenuItem();
            this.imgPlaylists = new ImageList(this.components);
            this.lblBitrate = new Label();
            this.statusStrip1 = new StatusStrip();
            this.statusToolStripLabel = new ToolStripStatusLabel();
            this.progressToolStrip = new ToolStripProgressBar();
            this.updateStatusToolStripLabel = new ToolStripStatusLabel();
            this.label1 = new Label();
            this.toolTip1 = new ToolTip(this.components);
            this.label2 = new Label();
            this.label3 = new Label();
            this.contextMenuMain = new ContextMenuStrip(this.components);
            this.settingsToolStripMenuItem = new ToolStripMenuItem();
            this.playlistsViewToolStripMenuItem = new ToolStripMenuItem();
            this.detailsToolStripMenuItem1 = new ToolStripMenuItem();
            this.iconsToolStripMenuItem1 = new ToolStripMenuItem();
            this.tilesToolStripMenuItem1 = new ToolStripMenuItem();
            this.libraryToolStripMenuItem = new ToolStripMenuItem();
            this.fullRefreshToolStripMenuItem1 = new ToolStripMenuItem();
            this.updateRefreshToolStripMenuItem1 = new ToolStripMenuItem();
            this.sortByToolStripMenuItem1 = new ToolStripMenuItem();
            this.titleToolStripMenuItem = new ToolStripMenuItem();
            this.dateCreatedToolStripMenuItem = new ToolStripMenuItem();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();
            this.imgCurrentPlaylist = new PictureBox();
            this.showPlaylistsRotator = new ChoiceRotater();
            this.playModeRotator = new ChoiceRotater();
            this.contextMenuSong.SuspendLayout();
            ((ISupportInitialize)(this.sliderPos)).BeginInit();
            this.contextMenuPlaylist.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.contextMenuMain.SuspendLayout();
            ((ISupportInitialize)(this.imgCurrentPlaylist)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdPrev
            // 
            this.cmdPrev.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.cmdPrev.Location = new Point(10, 104);
            this.cmdPrev.Name = "cmdPrev";
            this.cmdPrev.Size = new Size(41, 23);
            this.cmdPrev.TabIndex = 1;
            this.cmdPrev.Text = "<<";
            this.cmdPrev.UseVisualStyleBackColor = true;
            this.cmdPrev.Click += new EventHandler(this.cmdPrev_Click);
            // 
            // cmdPlay
            // 
            this.cmdPlay.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.cmdPlay.Location = new Point(57, 104);
            this.cmdPlay.Name = "cmdPlay";
            this.cmdPlay.Size = new Size(41, 23);
            this.cmdPlay.TabIndex = 2;
            this.cmdPlay.Text = ">";
            this.cmdPlay.UseVisualStyleBackColor = true;
            this.cmdPlay.Click += new EventHandler(this.cmdPlay_Click);
            // 
            // cmdPause
            // 
            this.cmdPause.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.cmdPause.Location = new Point(104, 104);
            this.cmdPause.Name = "cmdPause";
            this.cmdPause.Size = new Size(41, 23);
            this.cmdPause.TabIndex = 3;
            this.cmdPause.Text = "| |";
            this.cmdPause.UseVisualStyleBackColor = true;
            this.cmdPause.Click += new EventHandler(this.cmdPause_Click);
            // 
            // cmdStop
            // 
            this.cmdStop.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.cmdStop.Location = new Point(151, 104);
            this.cmdStop.Name = "cmdStop";
            this.cmdStop.Size = new Size(41, 23);
            this.cmdStop.TabIndex = 4;
            this.cmdStop.Text = "[ ]";
            this.cmdStop.UseVisualStyleBackColor = true;
            this.cmdStop.Click += new EventHandler(this.cmdStop_Click);
            // 
            // cmdNext
            // 
            this.cmdNext.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.cmdNext.Location = new Point(198, 104);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Size = new Size(41, 23);
            this.cmdNext.TabIndex = 5;
            this.cmdNext.Text = ">>";
            this.cmdNext.UseVisualStyleBackColor = true;
            this.cmdNext.Click += new EventHandler(this.cmdNext_Click);
            // 
            // lvMusic
            // 
            this.lvMusic.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
            this.lvMusic.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvMusic.ContextMenuStrip = this.contextMenuSong;
            this.lvMusic.Font = new Font("Verdana", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lvMusic.FullRowSelect = true;
            this.lvMusic.HeaderStyle = ColumnHeaderStyle.None;
            this.lvMusic.HideSelection = false;
            this.lvMusic.LabelWrap = false;
            this.lvMusic.Location = new Point(9, 133);
            this.lvMusic.MultiSelect = false;
            this.lvMusic.Name = "lvMusic";
            this.lvMusic.Size = new Size(346, 280);
            this.lvMusic.TabIndex = 0;
            this.lvMusic.UseCompatibleStateImageBehavior = false;
            this.lvMusic.View = View.Details;
            this.lvMusic.SelectedIndexChanged += new EventHandler(this.lvMusic_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 230;
            // 
            // columnHeader2
            // 
            this.columnHeader2.TextAlign = HorizontalAlignment.Right;
            this.columnHeader2.Width = 50;
            // 
            // contextMenuSong
            // 
            this.contextMenuSong.Items.AddRange(new ToolStripItem[] {
            this.playToolStripMenuItem,
            this.goToPlaylistToolStripMenuItem,
            this.toolStripSeparator1,
            this.propertiesToolStripMenuItem1});
            this.contextMenuSong.Name = "contextMenuSong";
            this.contextMenuSong.Size = new Size(148, 76);
            // 
            // playToolStripMenuItem
            // 
            this.playToolStripMenuItem.Name = "playToolStripMenuItem";
            this.playToolStripMenuItem.Size = new Size(147, 22);
            this.playToolStripMenuItem.Text = "Play";
            this.playToolStripMenuItem.Click += new EventHandler(this.playToolStripMenuItem_Click);
            // 
            // goToPlaylistToolStripMenuItem
            // 
            this.goToPlaylistToolStripMenuItem.Name = "goToPlaylistToolStripMenuItem";
            this.goToPlaylistToolStripMenuItem.Size = new Size(147, 22);
            this.goToPlaylistToolStripMenuItem.Text = "Go to Playlist";
            this.goToPlaylistToolStripMenuItem.Click += new EventHandler(this.goToPlaylistToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(144, 6);
            // 
            // propertiesToolStripMenuItem1
            // 
            this.propertiesToolStripMenuItem1.Name = "propertiesToolStripMenuItem1";
            this.propertiesToolStripMenuItem1.Size = new Size(147, 22);
            this.propertiesToolStripMenuItem1.Text = "Properties";
            this.propertiesToolStripMenuItem1.Click += new EventHandler(this.propertiesToolStripMenuItem1_Click);
            // 
            // sliderPos
            // 
            this.sliderPos.LargeChange = 10;
            this.sliderPos.Location = new Point(102, 53);
            this.sliderPos.Name = "sliderPos";
            this.sliderPos.Size = new Size(258, 45);
            this.sliderPos.SmallChange = 5;
            this.sliderPos.TabIndex = 6;
            this.sliderPos.TickFrequency = 5000;
            this.sliderPos.TickStyle = TickStyle.Both;
            // 
            // lblPosition
            // 
            this.lblPosition.BackColor = Color.Transparent;
            this.lblPosition.Font = new Font("Trebuchet MS", 26.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblPosition.ForeColor = Color.Black;
            this.lblPosition.Location = new Point(113, 9);
            this.lblPosition.Name = "lblPosition";
            this.lblPosition.Size = new Size(115, 43);
            this.lblPosition.TabIndex = 7;
            this.lblPosition.Text = "00:00";
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.txtSearch.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtSearch.Location = new Point(50, 419);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new Size(303, 21);
            this.txtSearch.TabIndex = 8;
            // 
            // lvPlaylists
            // 
            this.lvPlaylists.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lvPlaylists.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.lvPlaylists.ContextMenuStrip = this.contextMenuPlaylist;
            this.lvPlaylists.Font = new Font("Verdana", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lvPlaylists.FullRowSelect = true;
            this.lvPlaylists.HeaderStyle = ColumnHeaderStyle.None;
            this.lvPlaylists.HideSelection = false;
            this.lvPlaylists.LargeImageList = this.imgPlaylists;
            this.lvPlaylists.Location = new Point(361, 7);
            this.lvPlaylists.MultiSelect = false;
            this.lvPlaylists.Name = "lvPlaylists";
            this.lvPlaylists.Size = new Size(440, 406);
            this.lvPlaylists.TabIndex = 12;
            this.lvPlaylists.UseCompatibleStateImageBehavior = false;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Width = 230;
            // 
            // columnHeader4
            // 
            this.columnHeader4.TextAlign = HorizontalAlignment.Right;
            this.columnHeader4.Width = 50;
            // 
            // contextMenuPlaylist
            // 
            this.contextMenuPlaylist.Items.AddRange(new ToolStripItem[] {
            this.refreshToolStripMenuItem,
            this.downloadCoverArtToolStripMenuItem,
            this.goToSongsToolStripMenuItem,
            this.propertiesToolStripMenuItem});
            this.contextMenuPlaylist.Name = "contextMenuPlaylist";
            this.contextMenuPlaylist.Size = new Size(156, 92);
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Size = new Size(155, 22);
            this.refreshToolStripMenuItem.Text = "Refresh";
            this.refreshToolStripMenuItem.Click += new EventHandler(this.updateRefreshToolStripMenuItem_Click);
            // 
            // downloadCoverArtToolStripMenuItem
            // 
            this.downloadCoverArtToolStripMenuItem.Name = "downloadCoverArtToolStripMenuItem";
            this.downloadCoverArtToolStripMenuItem.Size = new Size(155, 22);
            this.downloadCoverArtToolStripMenuItem.Text = "Find Cover Art";
            this.downloadCoverArtToolStripMenuItem.Click += new EventHandler(this.downloadCoverArtToolStripMenuItem_Click);
            // 
            // goToSongsToolStripMenuItem
            // 
            this.goToSongsToolStripMenuItem.Name = "goToSongsToolStripMenuItem";
            this.goToSongsToolStripMenuItem.Size = new Size(155, 22);
            this.goToSongsToolStripMenuItem.Text = "Go to";
            this.goToSongsToolStripMenuItem.Click += new EventHandler(this.goToSongsToolStripMenuItem_Click);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Size = new Size(155, 22);
            this.propertiesToolStripMenuItem.Text = "Properties";
            this.propertiesToolStripMenuItem.Click += new EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // imgPlaylists
            // 
            this.imgPlaylists.ImageStream = ((ImageListStreamer)(resources.GetObject("imgPlaylists.ImageStream")));
            this.imgPlaylists.TransparentColor = Color.Fuchsia;
            this.imgPlaylists.Images.SetKeyName(0, "default.bmp");
            // 
            // lblBitrate
            // 
            this.lblBitrate.BackColor = Color.Transparent;
            this.lblBitrate.Font = new Font("Trebuchet MS", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblBitrate.ForeColor = Color.Black;
            this.lblBitrate.Location = new Point(223, 30);
            this.lblBitrate.Name = "lblBitrate";
            this.lblBitrate.Size = new Size(86, 19);
            this.lblBitrate.TabIndex = 17;
            this.lblBitrate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.statusStrip1.AutoSize = false;
            this.statusStrip1.Dock = DockStyle.None;
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.statusToolStripLabel,
            this.progressToolStrip,
            this.updateStatusToolStripLabel});
            this.statusStrip1.Location = new Point(361, 418);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(440, 22);
            this.statusStrip1.TabIndex = 19;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusToolStripLabel
            // 
            this.statusToolStripLabel.Name = "statusToolStripLabel";
            this.statusToolStripLabel.Size = new Size(0, 17);
            this.statusToolStripLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.statusToolStripLabel.Click += new EventHandler(this.statustoolStripLabel1_Click);
            // 
            // progressToolStrip
            // 
            this.progressToolStrip.Name = "progressToolStrip";
            this.progressToolStrip.Size = new Size(100, 16);
            this.progressToolStrip.Step = 1;
            this.progressToolStrip.Visible = false;
            // 
            // updateStatusToolStripLabel
            // 
            this.updateStatusToolStripLabel.Name = "updateStatusToolStripLabel";
            this.updateStatusToolStripLabel.Size = new Size(109, 17);
            this.updateStatusToolStripLabel.Text = "toolStripStatusLabel2";
            this.updateStatusToolStripLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.updateStatusToolStripLabel.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(253, 114);
            this.label1.Name = "label1";
            this.label1.Size = new Size(56, 13);
            this.label1.TabIndex = 21;
            this.label1.Text = "Play mode";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(315, 5);
            this.label2.Name = "label2";
            this.label2.Size = new Size(45, 13);
            this.label2.TabIndex = 23;
            this.label2.Text = "Playlists";
            // 
            // label3
            // 
            this.label3.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(6, 427);
            this.label3.Name = "label3";
            this.label3.Size = new Size(40, 13);
            this.label3.TabIndex = 24;
            this.label3.Text = "Search";
            // 
            // contextMenuMain
            // 
            this.contextMenuMain.Items.AddRange(new ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.playlistsViewToolStripMenuItem,
            this.libraryToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.contextMenuMain.Name = "contextMenuMain";
            this.contextMenuMain.Size = new Size(149, 92);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new Size(148, 22);
            this.settingsToolStripMenuItem.Text = "Settings...";
            this.settingsToolStripMenuItem.Click += new EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // playlistsViewToolStripMenuItem
            // 
            this.playlistsViewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.detailsToolStripMenuItem1,
            this.iconsToolStripMenuItem1,
            this.tilesToolStripMenuItem1});
            this.playlistsViewToolStripMenuItem.Name = "playlistsViewToolStripMenuItem";
            this.playlistsViewToolStripMenuItem.Size = new Size(148, 22);
            this.playlistsViewToolStripMenuItem.Text = "Playlists View";
            // 
            // detailsToolStripMenuItem1
            // 
            this.detailsToolStripMenuItem1.Name = "detailsToolStripMenuItem1";
            this.detailsToolStripMenuItem1.Size = new Size(117, 22);
            this.detailsToolStripMenuItem1.Text = "Details";
            this.detailsToolStripMenuItem1.Click += new EventHandler(this.detailsToolStripMenuItem1_Click);
            // 
            // iconsToolStripMenuItem1
            // 
            this.iconsToolStripMenuItem1.Name = "iconsToolStripMenuItem1";
            this.iconsToolStripMenuItem1.Size = new Size(117, 22);
            this.iconsToolStripMenuItem1.Text = "Icons";
            this.iconsToolStripMenuItem1.Click += new EventHandler(this.iconsToolStripMenuItem1_Click);
            // 
            // tilesToolStripMenuItem1
            // 
            this.tilesToolStripMenuItem1.Name = "tilesToolStripMenuItem1";
            this.tilesToolStripMenuItem1.Size = new Size(117, 22);
            this.tilesToolStripMenuItem1.Text = "Tiles";
            this.tilesToolStripMenuItem1.Click += new EventHandler(this.tilesToolStripMenuItem1_Click);
            // 
            // libraryToolStripMenuItem
            // 
            this.libraryToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.fullRefreshToolStripMenuItem1,
            this.updateRefreshToolStripMenuItem1,
            this.sortByToolStripMenuItem1});
            this.libraryToolStripMenuItem.Name = "libraryToolStripMenuItem";
            this.libraryToolStripMenuItem.Size = new Size(148, 22);
            this.libraryToolStripMenuItem.Text = "Library";
            // 
            // fullRefreshToolStripMenuItem1
            // 
            this.fullRefreshToolStripMenuItem1.Name = "fullRefreshToolStripMenuItem1";
            this.fullRefreshToolStripMenuItem1.Size = new Size(161, 22);
            this.fullRefreshToolStripMenuItem1.Text = "Full Refresh";
            this.fullRefreshToolStripMenuItem1.Click += new EventHandler(this.fullRefreshToolStripMenuItem1_Click);
            // 
            // updateRefreshToolStripMenuItem1
            // 
            this.updateRefreshToolStripMenuItem1.Name = "updateRefreshToolStripMenuItem1";
            this.updateRefreshToolStripMenuItem1.Size = new Size(161, 22);
            this.updateRefreshToolStripMenuItem1.Text = "Update Refresh";
            this.updateRefreshToolStripMenuItem1.Click += new EventHandler(this.updateRefreshToolStripMenuItem1_Click);
            // 
            // sortByToolStripMenuItem1
            // 
            this.sortByToolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
            this.titleToolStripMenuItem,
            this.dateCreatedToolStripMenuItem});
            this.sortByToolStripMenuItem1.Name = "sortByToolStripMenuItem1";
            this.sortByToolStripMenuItem1.Size = new Size(161, 22);
            this.sortByToolStripMenuItem1.Text = "Sort By";
            // 
            // titleToolStripMenuItem
            // 
            this.titleToolStripMenuItem.Name = "titleToolStripMenuItem";
            this.titleToolStripMenuItem.Size = new Size(150, 22);
            this.titleToolStripMenuItem.Text = "Title";
            this.titleToolStripMenuItem.Click += new EventHandler(this.titleToolStripMenuItem_Click);
            // 
            // dateCreatedToolStripMenuItem
            // 
            this.dateCreatedToolStripMenuItem.Name = "dateCreatedToolStripMenuItem";
            this.dateCreatedToolStripMenuItem.Size = new Size(150, 22);
            this.dateCreatedToolStripMenuItem.Text = "Date Created";
            this.dateCreatedToolStripMenuItem.Click += new EventHandler(this.dateCreatedToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new Size(148, 22);
            this.aboutToolStripMenuItem.Text = "About...";
            this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // imgCurrentPlaylist
            // 
            this.imgCurrentPlaylist.BackColor = Color.WhiteSmoke;
            this.imgCurrentPlaylist.BackgroundImageLayout = ImageLayout.None;
            this.imgCurrentPlaylist.BorderStyle = BorderStyle.FixedSingle;
            this.imgCurrentPlaylist.Location = new Point(8, 5);
            this.imgCurrentPlaylist.Name = "imgCurrentPlaylist";
            this.imgCurrentPlaylist.Size = new Size(88, 87);
            this.imgCurrentPlaylist.SizeMode = PictureBoxSizeMode.CenterImage;
            this.imgCurrentPlaylist.TabIndex = 26;
            this.imgCurrentPlaylist.TabStop = false;
            // 
            // showPlaylistsRotator
            // 
            this.showPlaylistsRotator.AutoSize = true;
            this.showPlaylistsRotator.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.showPlaylistsRotator.Location = new Point(318, 21);
            this.showPlaylistsRotator.Name = "showPlaylistsRotator";
            this.showPlaylistsRotator.SelectedChoice = "";
            this.showPlaylistsRotator.Size = new Size(45, 13);
            this.showPlaylistsRotator.TabIndex = 22;
            this.toolTip1.SetToolTip(this.showPlaylistsRotator, "Play Mode");
            // 
            // playModeRotator
            // 
            this.playModeRotator.AutoSize = true;
            this.playModeRotator.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.playModeRotator.Location = new Point(312, 114);
            this.playModeRotator.Name = "playModeRotator";
            this.playModeRotator.SelectedChoice = "";
            this.playModeRotator.Size = new Size(45, 13);
            this.playModeRotator.TabIndex = 20;
            this.toolTip1.SetToolTip(this.playModeRotator, "Play Mode");
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(804, 449);
            this.ContextMenuStrip = this.contextMenuMain;
            this.Controls.Add(this.lblBitrate);
            this.Controls.Add(this.lvPlaylists);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.sliderPos);
            this.Controls.Add(this.imgCurrentPlaylist);
            this.Controls.Add(this.cmdNext);
            this.Controls.Add(this.showPlaylistsRotator);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lvMusic);
            this.Controls.Add(this.cmdStop);
            this.Controls.Add(this.cmdPause);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmdPlay);
            this.Controls.Add(this.cmdPrev);
            this.Controls.Add(this.lblPosition);
            this.Controls.Add(this.playModeRotator);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMain";
            this.Text = "SoundBox.NET";
            this.Load += new EventHandler(this.frmMain_Load);
            this.contextMenuSong.ResumeLayout(false);
            ((ISupportInitialize)(this.sliderPos)).EndInit();
            this.contextMenuPlaylist.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.contextMenuMain.ResumeLayout(false);
            ((ISupportInitialize)(this.imgCurrentPlaylist)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
