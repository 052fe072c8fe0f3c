/*
 * A dialog that reads the alarm plugin's text settings into its controls when built, and writes
 * them back as text when OK is clicked. The constructor must fill the playlist list before it
 * selects the stored playlist, so the selection can match an item. Closing the window another way
 * also writes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SoundBox.NET.Plugins.AlarmPlugin
{
    /// <summary>
    /// Edits the alarm's settings under the keys in AlarmPlugin.SETTINGS; OK writes them and
    /// Cancel leaves them as they were.
    /// </summary>
    public class SettingsForm : Form
    {
        private AlarmPlugin _plugin;

        private CheckBox chkActive;
        private Label label1;
        private NumericUpDown nbrHour;
        private NumericUpDown nbrMinutes;
        private Label label2;
        private ComboBox cboAction;
        private Label label3;
        private TextBox txtWavFile;
        private Button cmdBrowse;
        private Label label4;
        private ComboBox cboPlaylist;
        private Button cmdOK;
        private Button cmdCancel;

        public SettingsForm(AlarmPlugin plugin)
        {
            _plugin = plugin;
            InitializeComponent();

            // Titles are added before the stored playlist is selected below, because selecting a
            // title that isn't in the list finds no match and leaves the box empty.
            foreach (Playlist playlist in DirectXMediaPlayer.GetInstance().Playlists)
            {
                cboPlaylist.Items.Add(playlist.Title);
            }

            // This compares with the exact text "True" that bool.ToString writes on OK. Any other
            // stored value, including "true", leaves the box unchecked.
            chkActive.Checked = _plugin.Settings[AlarmPlugin.SETTINGS.ALARM_ACTIVE] == "True";
            // int.Parse throws on text that isn't a whole number. A value outside 0 to 23 makes
            // the NumericUpDown throw ArgumentOutOfRangeException, so a bad stored hour stops the
            // form from opening.
            nbrHour.Value = int.Parse(_plugin.Settings[AlarmPlugin.SETTINGS.ALARM_HOUR]);
            nbrMinutes.Value = int.Parse(_plugin.Settings[AlarmPlugin.SETTINGS.ALARM_MINUTES]);
            cboAction.SelectedItem = _plugin.Settings[AlarmPlugin.SETTINGS.ALARM_ACTION];
            txtWavFile.Text = _plugin.Settings[AlarmPlugin.SETTINGS.ALARM_WAV_FILE];
            cboPlaylist.SelectedItem = _plugin.Settings[AlarmPlugin.SETTINGS.ALARM_PLAYLIST];
        }

        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Wave files (*.wav)|*.wav|All files (*.*)|*.*";
            if (dialog.ShowDialog() == DialogResult.OK)
                txtWavFile.Text = dialog.FileName;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Values go back as text: a checked box becomes "True", and hour 7 becomes "7", which
            // the constructor reads back with int.Parse.
            _plugin.Settings[AlarmPlugin.SETTINGS.ALARM_ACTIVE] = chkActive.Checked.ToString();
            _plugin.Settings[AlarmPlugin.SETTINGS.ALARM_HOUR] = nbrHour.Value.ToString();
            _plugin.Settings[AlarmPlugin.SETTINGS.ALARM_MINUTES] = nbrMinutes.Value.ToString();
            // A DropDownList combo's Text is its selected item, or empty when nothing is selected,
            // so an action or playlist that didn't match is saved as an empty string.
            _plugin.Settings[AlarmPlugin.SETTINGS.ALARM_ACTION] = cboAction.Text;
            _plugin.Settings[AlarmPlugin.SETTINGS.ALARM_WAV_FILE] = txtWavFile.Text;
            _plugin.Settings[AlarmPlugin.SETTINGS.ALARM_PLAYLIST] = cboPlaylist.Text;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.chkActive = new CheckBox();
            this.label1 = new Label();
            this.nbrHour = new NumericUpDown();
            this.nbrMinutes = new NumericUpDown();
            this.label2 = new Label();
            this.cboAction = new ComboBox();
            this.label3 = new Label();
            this.txtWavFile = new TextBox();
            this.cmdBrowse = new Button();
            this.label4 = new Label();
            this.cboPlaylist = new ComboBox();
            this.cmdOK = new Button();
            this.cmdCancel = new Button();
            this.SuspendLayout();
            // 
            // chkActive
            // 
            this.chkActive.AutoSize = true;
            this.chkActive.Location = new Point(12, 12);
            this.chkActive.Name = "chkActive";
            this.chkActive.Text = "Alarm active";
            // 
            // label1, nbrHour, nbrMinutes
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 43);
            this.label1.Text = "Time (hh:mm)";
            this.nbrHour.Location = new Point(100, 40);
            this.nbrHour.Maximum = 23;
            this.nbrHour.Name = "nbrHour";
            this.nbrHour.Size = new Size(50, 20);
            this.nbrMinutes.Location = new Point(156, 40);
            this.nbrMinutes.Maximum = 59;
            this.nbrMinutes.Name = "nbrMinutes";
            this.nbrMinutes.Size = new Size(50, 20);
            // 
            // label2, cboAction
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 73);
            this.label2.Text = "Action";
            this.cboAction.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboAction.Items.AddRange(new object[] { "None", "Resume Play", "Random Play", "Play Playlist" });
            this.cboAction.Location = new Point(100, 70);
            this.cboAction.Name = "cboAction";
            this.cboAction.Size = new Size(200, 21);
            // 
            // label3, txtWavFile, cmdBrowse
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 103);
            this.label3.Text = "Wav file";
            this.txtWavFile.Location = new Point(100, 100);
            this.txtWavFile.Name = "txtWavFile";
            this.txtWavFile.Size = new Size(200, 20);
            this.cmdBrowse.Location = new Point(306, 98);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new Size(30, 23);
            this.cmdBrowse.Text = "...";
            this.cmdBrowse.Click += new EventHandler(this.cmdBrowse_Click);
            // 
            // label4, cboPlaylist
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(12, 133);
            this.label4.Text = "Playlist";
            this.cboPlaylist.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboPlaylist.Location = new Point(100, 130);
            this.cboPlaylist.Name = "cboPlaylist";
            this.cboPlaylist.Size = new Size(200, 21);
            // 
            // cmdOK, cmdCancel
            // 
            this.cmdOK.Location = new Point(180, 166);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new Size(75, 23);
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            this.cmdCancel.Location = new Point(261, 166);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(75, 23);
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(348, 201);
            this.Controls.AddRange(new Control[] { this.chkActive, this.label1, this.nbrHour, this.nbrMinutes,
                this.label2, this.cboAction, this.label3, this.txtWavFile, this.cmdBrowse, this.label4,
                this.cboPlaylist, this.cmdOK, this.cmdCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "SettingsForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Alarm Clock Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
