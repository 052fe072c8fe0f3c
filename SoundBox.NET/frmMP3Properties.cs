/*
 * A window that lists an MP3 file's tag and stream details as name and value rows. All the rows
 * are read once, in the constructor, through MP3File.LoadInfo.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SoundBox.NET
{
    /// <summary>
    /// Shows an MP3 file's tag data as MP3File reads it.
    /// </summary>
    public class frmMP3Properties : Form
    {
        private ListView lvProperties;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;

        public frmMP3Properties(string filename)
        {
            InitializeComponent();
            this.Text = "Properties - " + Path.GetFileName(filename);

            // LoadInfo must run before any property is read. Length goes through the player's
            // helper so that it is shown as minutes and seconds.
            MP3File mp3 = new MP3File();
            mp3.LoadInfo(filename);
            AddProperty("Title", mp3.Title);
            AddProperty("Artist", mp3.Artist);
            AddProperty("Album", mp3.Album);
            AddProperty("Track", mp3.TrackNbr);
            AddProperty("Length", DirectXMediaPlayer.SecondsToMinsSecs(mp3.Length));
            AddProperty("Bitrate", mp3.Bitrate.ToString() + "kbps");
            AddProperty("File Size", mp3.Filesize.ToString() + " bytes");
            AddProperty("File", filename);
        }

        /// <summary>
        /// Each call appends one row, with the name in the first column and the value in the
        /// second, in call order.
        /// </summary>
        private void AddProperty(string name, string value)
        {
            lvProperties.Items.Add(new ListViewItem(new string[] { name, value }));
        }

        private void InitializeComponent()
        {
            this.lvProperties = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.SuspendLayout();
            // 
            // lvProperties
            // 
            this.lvProperties.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2 });
            this.lvProperties.Dock = DockStyle.Fill;
            this.lvProperties.FullRowSelect = true;
            this.lvProperties.Name = "lvProperties";
            this.lvProperties.View = View.Details;
            this.columnHeader1.Text = "Property";
            this.columnHeader1.Width = 80;
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 300;
            // 
            // frmMP3Properties
            // 
            this.ClientSize = new Size(400, 200);
            this.Controls.Add(this.lvProperties);
            this.Name = "frmMP3Properties";
            this.ResumeLayout(false);
        }
    }
}
