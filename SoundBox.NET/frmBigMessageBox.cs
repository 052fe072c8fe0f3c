/*
 * A resizable dialog that shows the caller's text in a read-only, scrolling box. The anchors let
 * the box grow with the window while OK stays at the bottom right.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SoundBox.NET
{
    /// <summary>
    /// A message box for long texts, such as the library refresh summary, in a large read-only
    /// text box.
    /// </summary>
    public class frmBigMessageBox : Form
    {
        private TextBox txtMessage;
        private Button cmdOK;

        public frmBigMessageBox(string text, string caption)
        {
            InitializeComponent();
            txtMessage.Text = text;
            this.Text = caption;
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.txtMessage = new TextBox();
            this.cmdOK = new Button();
            this.SuspendLayout();
            // 
            // txtMessage
            // 
            this.txtMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtMessage.Location = new Point(12, 12);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            this.txtMessage.ScrollBars = ScrollBars.Both;
            this.txtMessage.Size = new Size(410, 280);
            this.txtMessage.TabIndex = 0;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdOK.Location = new Point(347, 302);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new Size(75, 23);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // 
            // frmBigMessageBox
            // 
            this.AcceptButton = this.cmdOK;
            this.ClientSize = new Size(434, 337);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.cmdOK);
            this.Name = "frmBigMessageBox";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
