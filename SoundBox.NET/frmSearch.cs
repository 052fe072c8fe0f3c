/*
 * A window that runs the player's song search in its constructor, lists each match's display text,
 * and plays the chosen song before closing. The list box rows and _results share indexes, so the
 * selected row's index picks the song.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SoundBox.NET
{
    /// <summary>
    /// Lists the songs that match a search term; choosing one (double-click or Enter) plays it.
    /// </summary>
    public class frmSearch : Form
    {
        private DirectXMediaPlayer _player;
        /// <summary>
        /// This is in the same order as the list box items, so an index into one is an index into
        /// the other. Nothing may sort or filter the list box on its own.
        /// </summary>
        private List<Song> _results;
        private ListBox lstResults;

        public frmSearch(ref DirectXMediaPlayer player, string searchTerm)
        {
            _player = player;
            InitializeComponent();
            this.Text = "Search: " + searchTerm;

            _results = player.SearchSongList(searchTerm);
            foreach (Song song in _results)
            {
                lstResults.Items.Add(song.DisplayText);
            }
        }

        private void lstResults_DoubleClick(object sender, EventArgs e)
        {
            PlaySelectedSong();
        }

        private void lstResults_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The Enter key arrives as a carriage-return KeyChar, which equals (char)Keys.Return.
            if (e.KeyChar == (char)Keys.Return)
                PlaySelectedSong();
        }

        private void PlaySelectedSong()
        {
            // With nothing selected, for example after a double-click on empty space, the index is
            // -1 and nothing happens.
            if (lstResults.SelectedIndex < 0)
                return;
            _player.Play(_results[lstResults.SelectedIndex]);
            Close();
        }

        private void InitializeComponent()
        {
            this.lstResults = new ListBox();
            this.SuspendLayout();
            // 
            // lstResults
            // 
            this.lstResults.Dock = DockStyle.Fill;
            this.lstResults.Name = "lstResults";
            this.lstResults.DoubleClick += new EventHandler(this.lstResults_DoubleClick);
            this.lstResults.KeyPress += new KeyPressEventHandler(this.lstResults_KeyPress);
            // 
            // frmSearch
            // 
            this.ClientSize = new Size(400, 300);
            this.Controls.Add(this.lstResults);
            this.Name = "frmSearch";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
