/*
 * A dialog that loads four program settings from SoundsNET.Default into its controls and, on OK,
 * assigns them back and saves them; Cancel closes without writing. It also lists the plugins from
 * the PluginManager. Later handlers fetch a plugin by its row index, so the row order has to match
 * GetPlugin's indexing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SoundBox.NET.Plugins;

namespace SoundBox.NET
{
    /// <summary>
    /// Edits the settings the program reads from SoundsNET.Default, saved on OK, and lists the
    /// loaded plugins; a plugin that has a settings dialog opens it from here.
    /// </summary>
    public class frmSettings : Form
    {
        private PluginManager _plugins;

        private Label label1;
        private TextBox txtLibraryRootFolder;
        private Button cmdBrowse;
        private CheckBox chkCacheNetworkFiles;
        private Label label2;
        private TextBox txtCacheFolder;
        private CheckBox chkAutoStart;
        private ListView lvPlugins;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private Button cmdPluginSettings;
        private Button cmdOK;
        private Button cmdCancel;

        public frmSettings(PluginManager plugins)
        {
            _plugins = plugins;
            InitializeComponent();

            txtLibraryRootFolder.Text = SoundsNET.Default.LibraryRootFolder;
            chkCacheNetworkFiles.Checked = SoundsNET.Default.CacheNetworkFiles;
            txtCacheFolder.Text = SoundsNET.Default.CacheFolder;
            chkAutoStart.Checked = SoundsNET.Default.AutoStart;

            // Rows are added in GetPluginList order, and the handlers below look plugins up by row
            // index, which assumes GetPlugin(i) is the i-th item of that list.
            foreach (PluginData plugin in _plugins.GetPluginList())
            {
                lvPlugins.Items.Add(new ListViewItem(new string[] { plugin.Instance.GetPluginName(),
                    plugin.Instance.GetPluginAuthor(), plugin.Instance.GetPluginDescription() }));
            }
        }

        private void cmdBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog browser = new FolderBrowserDialog();
            // The browser opens at the folder currently typed. If it is cancelled, the text is
            // kept.
            browser.SelectedPath = txtLibraryRootFolder.Text;
            if (browser.ShowDialog() == DialogResult.OK)
                txtLibraryRootFolder.Text = browser.SelectedPath;
        }

        private void lvPlugins_SelectedIndexChanged(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected. The button is enabled only when
            // that plugin reports a settings dialog, and it is disabled again when the selection
            // clears.
            cmdPluginSettings.Enabled = lvPlugins.SelectedIndices.Count > 0 &&
                _plugins.GetPlugin(lvPlugins.SelectedIndices[0]).Instance.HasSettingsDialog();
        }

        private void cmdPluginSettings_Click(object sender, EventArgs e)
        {
            // The button can only be clicked while it is enabled, and it is enabled only while a
            // row is selected, so index 0 exists here.
            _plugins.GetPlugin(lvPlugins.SelectedIndices[0]).Instance.DisplaySettingsDialog();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            SoundsNET.Default.LibraryRootFolder = txtLibraryRootFolder.Text;
            SoundsNET.Default.CacheNetworkFiles = chkCacheNetworkFiles.Checked;
            SoundsNET.Default.CacheFolder = txtCacheFolder.Text;
            SoundsNET.Default.AutoStart = chkAutoStart.Checked;
            // Save runs after all four assignments, so the values are stored together.
            SoundsNET.Default.Save();
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtLibraryRootFolder = new TextBox();
            this.cmdBrowse = new Button();
            this.chkCacheNetworkFiles = new CheckBox();
            this.label2 = new Label();
            this.txtCacheFolder = new TextBox();
            this.chkAutoStart = new CheckBox();
            this.lvPlugins = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.cmdPluginSettings = new Button();
            this.cmdOK = new Button();
            this.cmdCancel = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "Library folder";
            // 
            // txtLibraryRootFolder
            // 
            this.txtLibraryRootFolder.Location = new Point(110, 12);
            this.txtLibraryRootFolder.Name = "txtLibraryRootFolder";
            this.txtLibraryRootFolder.Size = new Size(300, 20);
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.Location = new Point(416, 10);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new Size(30, 23);
            this.cmdBrowse.Text = "...";
            this.cmdBrowse.Click += new EventHandler(this.cmdBrowse_Click);
            // 
            // chkCacheNetworkFiles
            // 
            this.chkCacheNetworkFiles.AutoSize = true;
            this.chkCacheNetworkFiles.Location = new Point(12, 42);
            this.chkCacheNetworkFiles.Name = "chkCacheNetworkFiles";
            this.chkCacheNetworkFiles.Text = "Cache network files";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 71);
            this.label2.Text = "Cache folder";
            // 
            // txtCacheFolder
            // 
            this.txtCacheFolder.Location = new Point(110, 68);
            this.txtCacheFolder.Name = "txtCacheFolder";
            this.txtCacheFolder.Size = new Size(300, 20);
            // 
            // chkAutoStart
            // 
            this.chkAutoStart.AutoSize = true;
            this.chkAutoStart.Location = new Point(12, 96);
            this.chkAutoStart.Name = "chkAutoStart";
            this.chkAutoStart.Text = "Start playing when the program starts";
            // 
            // lvPlugins
            // 
            this.lvPlugins.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2, this.columnHeader3 });
            this.lvPlugins.FullRowSelect = true;
            this.lvPlugins.HideSelection = false;
            this.lvPlugins.Location = new Point(12, 126);
            this.lvPlugins.MultiSelect = false;
            this.lvPlugins.Name = "lvPlugins";
            this.lvPlugins.Size = new Size(434, 120);
            this.lvPlugins.View = View.Details;
            this.lvPlugins.SelectedIndexChanged += new EventHandler(this.lvPlugins_SelectedIndexChanged);
            this.columnHeader1.Text = "Plugin";
            this.columnHeader1.Width = 110;
            this.columnHeader2.Text = "Author";
            this.columnHeader2.Width = 90;
            this.columnHeader3.Text = "Description";
            this.columnHeader3.Width = 230;
            // 
            // cmdPluginSettings
            // 
            this.cmdPluginSettings.Enabled = false;
            this.cmdPluginSettings.Location = new Point(12, 254);
            this.cmdPluginSettings.Name = "cmdPluginSettings";
            this.cmdPluginSettings.Size = new Size(120, 23);
            this.cmdPluginSettings.Text = "Plugin Settings...";
            this.cmdPluginSettings.Click += new EventHandler(this.cmdPluginSettings_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new Point(290, 254);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new Size(75, 23);
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new Point(371, 254);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(75, 23);
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            // 
            // frmSettings
            // 
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(458, 289);
            this.Controls.AddRange(new Control[] { this.label1, this.txtLibraryRootFolder, this.cmdBrowse,
                this.chkCacheNetworkFiles, this.label2, this.txtCacheFolder, this.chkAutoStart, this.lvPlugins,
                this.cmdPluginSettings, this.cmdOK, this.cmdCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "frmSettings";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
