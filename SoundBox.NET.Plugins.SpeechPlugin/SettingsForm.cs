/*
 * Shows a modal dialog that loads the plugin's string settings into the voice, speed and
 * notification controls, lets the user hear the chosen voice, and writes the values back as
 * strings when OK is pressed. The constructor reads both the plugin's Settings and its speech
 * engine, so the engine must already exist; DisplaySettingsDialog checks this before opening the
 * form. OK stores the values and then calls the plugin's Initialize, which builds a new engine
 * with the saved voice, rate and recognition flag. Cancel closes without writing anything.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace SoundBox.NET.Plugins.SpeechPlugin
{
    public class SettingsForm : Form
    {
        /// <summary>
        /// Source of the settings dictionary and speech engine; read in the constructor and written
        /// back in cmdOK_Click.
        /// </summary>
        private readonly SpeechPlugin _plugin;

        /// <summary>
        ///  Required designer variable.
        ///  </summary>
        private IContainer components;

        private GroupBox groupBox1;
        private CheckBox chkOnPlaylistAdded;
        private CheckBox chkOnLibraryRefresh;
        private CheckBox chkOnPlaylistStart;
        private CheckBox chkOnSongStart;
        private GroupBox groupBox2;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private TextBox txtAttentionWord;
        private Label label1;
        private CheckBox chkEnableVoiceCommands;
        private NumericUpDown nbrRate;
        private Label label3;
        private Label label2;
        private ComboBox cboVoices;
        private Button cmdCancel;
        private Button cmdOK;
        private Button cmdTest;

        #region Designer

        public SettingsForm(SpeechPlugin plugin)
        {
            _plugin = plugin;

            // Must run before any control is touched, because the control fields are null until it
            // creates them.
            InitializeComponent();

            // GetSpeechEngine returns null until the plugin's Initialize succeeds, so this line
            // depends on that having happened.
            var voices = _plugin.GetSpeechEngine().GetAvailableVoices();
            cboVoices.DataSource = voices;

            // FindString does a case-insensitive prefix match; if no voice starts with the saved
            // name, index is -1 and the combo keeps the selection it got from data binding.
            int index = cboVoices.FindString(_plugin.Settings[SpeechPlugin.SETTINGS.VOICE_NAME]);
            if (index > -1)
            {
                cboVoices.SelectedIndex = index;
            }

            decimal speed;
            // Non-numeric text or a value outside the control's Minimum..Maximum is skipped,
            // because assigning an out-of-range Value would throw; for example a stored "25"
            // leaves the control at its default.
            if (decimal.TryParse(_plugin.Settings[SpeechPlugin.SETTINGS.VOICE_SPEED], out speed) &&
                speed >= nbrRate.Minimum && speed <= nbrRate.Maximum)
            {
                nbrRate.Value = speed;
            }

            // Boolean.Parse accepts "True" or "False" in any case, which is the form bool.ToString
            // writes in cmdOK_Click; any other text throws FormatException.
            chkEnableVoiceCommands.Checked = Boolean.Parse(_plugin.Settings[SpeechPlugin.SETTINGS.VOICE_COMMANDS_ENABLED]);


            chkOnSongStart.Checked = Boolean.Parse(_plugin.Settings[SpeechPlugin.SETTINGS.ON_SONG_START]);
            chkOnPlaylistStart.Checked = Boolean.Parse(_plugin.Settings[SpeechPlugin.SETTINGS.ON_PLAYLIST_START]);
            chkOnLibraryRefresh.Checked = Boolean.Parse(_plugin.Settings[SpeechPlugin.SETTINGS.ON_LIBRARY_REFRESH]);
            chkOnPlaylistAdded.Checked = Boolean.Parse(_plugin.Settings[SpeechPlugin.SETTINGS.ON_PLAYLIST_ADDED_REMOVED]);
        }

        /// <summary>
        ///  Clean up any resources being used.
        ///  </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        ///  </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmdTest = new System.Windows.Forms.Button();
            this.nbrRate = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cboVoices = new System.Windows.Forms.ComboBox();
            this.chkOnPlaylistAdded = new System.Windows.Forms.CheckBox();
            this.chkOnLibraryRefresh = new System.Windows.Forms.CheckBox();
            this.chkOnPlaylistStart = new System.Windows.Forms.CheckBox();
            this.chkOnSongStart = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtAttentionWord = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkEnableVoiceCommands = new System.Windows.Forms.CheckBox();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader) (new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader) (new System.Windows.Forms.ColumnHeader()));
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.nbrRate)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmdTest);
            this.groupBox1.Controls.Add(this.nbrRate);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cboVoices);
            this.groupBox1.Controls.Add(this.chkOnPlaylistAdded);
            this.groupBox1.Controls.Add(this.chkOnLibraryRefresh);
            this.groupBox1.Controls.Add(this.chkOnPlaylistStart);
            this.groupBox1.Controls.Add(this.chkOnSongStart);
            this.groupBox1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular,
                                                          System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(345, 155);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Notifications";
            // 
            // cmdTest
            // 
            this.cmdTest.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular,
                                                        System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.cmdTest.Location = new System.Drawing.Point(257, 23);
            this.cmdTest.Name = "cmdTest";
            this.cmdTest.Size = new System.Drawing.Size(75, 23);
            this.cmdTest.TabIndex = 19;
            this.cmdTest.Text = "Test";
            this.cmdTest.UseVisualStyleBackColor = true;
            this.cmdTest.Click += new System.EventHandler(this.cmdTest_Click);
            // 
            // nbrRate
            // 
            this.nbrRate.Location = new System.Drawing.Point(55, 50);
            this.nbrRate.Maximum = new System.Decimal(new int[] {
                                                                    10,
                                                                    0,
                                                                    0,
                                                                    0});
            this.nbrRate.Minimum = new System.Decimal(new int[] {
                                                                    10,
                                                                    0,
                                                                    0,
                                                                    -2147483648});
            this.nbrRate.Name = "nbrRate";
            this.nbrRate.Size = new System.Drawing.Size(56, 21);
            this.nbrRate.TabIndex = 10;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 54);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Speed";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Voice";
            // 
            // cboVoices
            // 
            this.cboVoices.FormattingEnabled = true;
            this.cboVoices.Location = new System.Drawing.Point(55, 23);
            this.cboVoices.Name = "cboVoices";
            this.cboVoices.Size = new System.Drawing.Size(193, 21);
            this.cboVoices.TabIndex = 6;
            this.cboVoices.SelectedIndexChanged += new System.EventHandler(this.cboVoices_SelectedIndexChanged);
            // 
            // chkOnPlaylistAdded
            // 
            this.chkOnPlaylistAdded.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkOnPlaylistAdded.Location = new System.Drawing.Point(182, 78);
            this.chkOnPlaylistAdded.Name = "chkOnPlaylistAdded";
            this.chkOnPlaylistAdded.Size = new System.Drawing.Size(137, 44);
            this.chkOnPlaylistAdded.TabIndex = 4;
            this.chkOnPlaylistAdded.Text = "When playlist added or removed";
            this.chkOnPlaylistAdded.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkOnPlaylistAdded.UseVisualStyleBackColor = true;
            // 
            // chkOnLibraryRefresh
            // 
            this.chkOnLibraryRefresh.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkOnLibraryRefresh.Location = new System.Drawing.Point(14, 127);
            this.chkOnLibraryRefresh.Name = "chkOnLibraryRefresh";
            this.chkOnLibraryRefresh.Size = new System.Drawing.Size(137, 19);
            this.chkOnLibraryRefresh.TabIndex = 3;
            this.chkOnLibraryRefresh.Text = "When library refreshes";
            this.chkOnLibraryRefresh.UseVisualStyleBackColor = true;
            // 
            // chkOnPlaylistStart
            // 
            this.chkOnPlaylistStart.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkOnPlaylistStart.Location = new System.Drawing.Point(14, 103);
            this.chkOnPlaylistStart.Name = "chkOnPlaylistStart";
            this.chkOnPlaylistStart.Size = new System.Drawing.Size(137, 19);
            this.chkOnPlaylistStart.TabIndex = 3;
            this.chkOnPlaylistStart.Text = "When playlist starts";
            this.chkOnPlaylistStart.UseVisualStyleBackColor = true;
            // 
            // chkOnSongStart
            // 
            this.chkOnSongStart.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkOnSongStart.Location = new System.Drawing.Point(14, 78);
            this.chkOnSongStart.Name = "chkOnSongStart";
            this.chkOnSongStart.Size = new System.Drawing.Size(137, 19);
            this.chkOnSongStart.TabIndex = 2;
            this.chkOnSongStart.Text = "When song starts";
            this.chkOnSongStart.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtAttentionWord);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.chkEnableVoiceCommands);
            this.groupBox2.Controls.Add(this.listView1);
            this.groupBox2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular,
                                                          System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.groupBox2.Location = new System.Drawing.Point(12, 173);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(345, 208);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Voice Commands";
            // 
            // txtAttentionWord
            // 
            this.txtAttentionWord.Location = new System.Drawing.Point(137, 45);
            this.txtAttentionWord.Name = "txtAttentionWord";
            this.txtAttentionWord.Size = new System.Drawing.Size(189, 21);
            this.txtAttentionWord.TabIndex = 7;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 53);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Attention word";
            // 
            // chkEnableVoiceCommands
            // 
            this.chkEnableVoiceCommands.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEnableVoiceCommands.Location = new System.Drawing.Point(6, 20);
            this.chkEnableVoiceCommands.Name = "chkEnableVoiceCommands";
            this.chkEnableVoiceCommands.Size = new System.Drawing.Size(146, 19);
            this.chkEnableVoiceCommands.TabIndex = 5;
            this.chkEnableVoiceCommands.Text = "Enable voice commands";
            this.chkEnableVoiceCommands.UseVisualStyleBackColor = true;
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                        this.columnHeader1,
                                                                                        this.columnHeader2});
            this.listView1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                      new System.Windows.Forms.
                                                                                          ListViewItem(
                                                                                          new string[] {
                                                                                                           "Play/Pause",
                                                                                                           "\"Pause\""},
                                                                                          -1),
                                                                                      new System.Windows.Forms.
                                                                                          ListViewItem(
                                                                                          new string[] {
                                                                                                           "Next Song",
                                                                                                           "\"Next\""},
                                                                                          -1),
                                                                                      new System.Windows.Forms.
                                                                                          ListViewItem("Previous Song"),
                                                                                      new System.Windows.Forms.
                                                                                          ListViewItem("Stop"),
                                                                                      new System.Windows.Forms.
                                                                                          ListViewItem("Volume +"),
                                                                                      new System.Windows.Forms.
                                                                                          ListViewItem("Volume -")});
            this.listView1.Location = new System.Drawing.Point(12, 72);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(314, 130);
            this.listView1.TabIndex = 2;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Action";
            this.columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Speech Command";
            this.columnHeader2.Width = 200;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular,
                                                          System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.cmdCancel.Location = new System.Drawing.Point(260, 387);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(97, 23);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular,
                                                      System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.cmdOK.Location = new System.Drawing.Point(157, 387);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(97, 23);
            this.cmdOK.TabIndex = 4;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(375, 419);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "SettingsForm";
            this.Text = "Speech Plugin Settings";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.nbrRate)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #endregion

        #region Control Events

        /// <summary>
        /// Builds its own speak-only engine from the unsaved control values, so the user can hear a
        /// voice and rate without changing the plugin's settings or engine. The cast drops any
        /// fractional part of the rate.
        /// </summary>
        private void cmdTest_Click(object sender, EventArgs e)
        {
            var speech = new Speech.SpeechEngine(Speech.SpeechEngine.SpeechFunction.SpeakOnly)
                             {
                                 Voice = cboVoices.SelectedItem.ToString(),
                                 Rate = (int) (nbrRate.Value)
                             };
            // Passing false makes Say return at once while speech continues in the background.
            speech.Say("Hello, I am " + speech.Voice + ". This is a test.", false);
        }


        /// <summary>
        /// Each value is saved as text in the form the readers expect: the speed as decimal text
        /// such as "3", which int.Parse in Initialize accepts, and each checkbox as "True" or
        /// "False", which the plugin's handlers compare exactly with "True".
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            _plugin.Settings[SpeechPlugin.SETTINGS.VOICE_NAME] = cboVoices.SelectedItem.ToString();
            _plugin.Settings[SpeechPlugin.SETTINGS.VOICE_SPEED] = nbrRate.Value.ToString();
            _plugin.Settings[SpeechPlugin.SETTINGS.VOICE_COMMANDS_ENABLED] = chkEnableVoiceCommands.Checked.ToString();
            _plugin.Settings[SpeechPlugin.SETTINGS.ON_SONG_START] = chkOnSongStart.Checked.ToString();
            _plugin.Settings[SpeechPlugin.SETTINGS.ON_PLAYLIST_START] = chkOnPlaylistStart.Checked.ToString();
            _plugin.Settings[SpeechPlugin.SETTINGS.ON_LIBRARY_REFRESH] = chkOnLibraryRefresh.Checked.ToString();
            _plugin.Settings[SpeechPlugin.SETTINGS.ON_PLAYLIST_ADDED_REMOVED] = chkOnPlaylistAdded.Checked.ToString();

            // Setup voice recognition, if it's on.
            _plugin.Initialize();

            // Runs after Initialize, so the new engine is already in place when the dialog closes.
            Close();
        }

        private void cboVoices_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Nothing is written back, so Settings keep their earlier strings.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion
    }
}
