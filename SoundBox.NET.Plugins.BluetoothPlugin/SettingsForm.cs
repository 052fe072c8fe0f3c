/*
 * A dialog that copies the Bluetooth plugin's four text settings into its controls on
 * construction, and back into the plugin's Settings when OK is clicked. Either button closes the
 * form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SoundBox.NET.Plugins.BluetoothPlugin
{
    /// <summary>
    /// Edits the plugin's settings under the keys in BluetoothPlugin.SETTINGS; OK writes them and
    /// Cancel leaves them as they were. They take effect when the plugin next initializes.
    /// </summary>
    public class SettingsForm : Form
    {
        private BluetoothPlugin _plugin;

        private Label label1;
        private TextBox txtComPort;
        private Label label2;
        private TextBox txtServiceName;
        private CheckBox chkNotifyOnSongChange;
        private Label label3;
        private NumericUpDown nbrReconnectInterval;
        private Button cmdOK;
        private Button cmdCancel;

        public SettingsForm(BluetoothPlugin plugin)
        {
            _plugin = plugin;
            InitializeComponent();

            txtComPort.Text = _plugin.Settings[BluetoothPlugin.SETTINGS.COMPORT];
            txtServiceName.Text = _plugin.Settings[BluetoothPlugin.SETTINGS.SERVICENAME];
            // Only the exact text "True", as bool.ToString writes it, checks the box.
            chkNotifyOnSongChange.Checked = _plugin.Settings[BluetoothPlugin.SETTINGS.NOTIFY_ON_SONG_CHANGE] == "True";
            // decimal.Parse reads the interval in the current culture. A value above 60 or below 0
            // makes the NumericUpDown throw. With one decimal place and a step of 0.5, an interval
            // of 2.5 is shown as "2.5" and written back by the same culture-dependent ToString.
            nbrReconnectInterval.Value = decimal.Parse(_plugin.Settings[BluetoothPlugin.SETTINGS.RECONNECT_INTERVAL]);
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // The port and service name are stored exactly as typed, with no check.
            _plugin.Settings[BluetoothPlugin.SETTINGS.COMPORT] = txtComPort.Text;
            _plugin.Settings[BluetoothPlugin.SETTINGS.SERVICENAME] = txtServiceName.Text;
            _plugin.Settings[BluetoothPlugin.SETTINGS.NOTIFY_ON_SONG_CHANGE] = chkNotifyOnSongChange.Checked.ToString();
            _plugin.Settings[BluetoothPlugin.SETTINGS.RECONNECT_INTERVAL] = nbrReconnectInterval.Value.ToString();
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtComPort = new TextBox();
            this.label2 = new Label();
            this.txtServiceName = new TextBox();
            this.chkNotifyOnSongChange = new CheckBox();
            this.label3 = new Label();
            this.nbrReconnectInterval = new NumericUpDown();
            this.cmdOK = new Button();
            this.cmdCancel = new Button();
            this.SuspendLayout();
            // 
            // label1, txtComPort
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "COM Port";
            this.txtComPort.Location = new Point(160, 12);
            this.txtComPort.Name = "txtComPort";
            this.txtComPort.Size = new Size(180, 20);
            // 
            // label2, txtServiceName
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 41);
            this.label2.Text = "Service Name";
            this.txtServiceName.Location = new Point(160, 38);
            this.txtServiceName.Name = "txtServiceName";
            this.txtServiceName.Size = new Size(180, 20);
            // 
            // chkNotifyOnSongChange
            // 
            this.chkNotifyOnSongChange.AutoSize = true;
            this.chkNotifyOnSongChange.Location = new Point(12, 66);
            this.chkNotifyOnSongChange.Name = "chkNotifyOnSongChange";
            this.chkNotifyOnSongChange.Text = "Notify on song change";
            // 
            // label3, nbrReconnectInterval
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 95);
            this.label3.Text = "Reconnect interval (min)";
            this.nbrReconnectInterval.DecimalPlaces = 1;
            this.nbrReconnectInterval.Increment = 0.5M;
            this.nbrReconnectInterval.Location = new Point(160, 92);
            this.nbrReconnectInterval.Maximum = 60;
            this.nbrReconnectInterval.Name = "nbrReconnectInterval";
            this.nbrReconnectInterval.Size = new Size(60, 20);
            // 
            // cmdOK, cmdCancel
            // 
            this.cmdOK.Location = new Point(184, 126);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new Size(75, 23);
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            this.cmdCancel.Location = new Point(265, 126);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(75, 23);
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new Size(352, 161);
            this.Controls.AddRange(new Control[] { this.label1, this.txtComPort, this.label2, this.txtServiceName,
                this.chkNotifyOnSongChange, this.label3, this.nbrReconnectInterval, this.cmdOK, this.cmdCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "SettingsForm";
            this.Text = "Bluetooth Plugin Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
