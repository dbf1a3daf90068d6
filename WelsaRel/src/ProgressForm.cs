/*
 * Shows an always-on-top progress dialog with no control box. Its label is public for progress
 * text, and Cancel only sets bCancelled and changes the label, leaving the form open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WelsaRel
{
    /// <summary>
    /// Shows the progress of auto-detection on load; Cancel sets bCancelled, which the detection thread
    /// reads after each page.
    /// </summary>
    public class ProgressForm : Form
    {
        public Label lblProgressText;
        public bool bCancelled = false;
        private Button btnCancel;

        public ProgressForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblProgressText = new Label();
            this.btnCancel = new Button();
            this.SuspendLayout();
            //
            // lblProgressText
            //
            this.lblProgressText.Location = new Point(12, 12);
            this.lblProgressText.Name = "lblProgressText";
            this.lblProgressText.Size = new Size(320, 36);
            this.lblProgressText.Text = "Checking for fields";
            //
            // btnCancel
            //
            this.btnCancel.Location = new Point(257, 52);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            //
            // ProgressForm
            //
            this.ClientSize = new Size(344, 87);
            this.ControlBox = false;
            this.Controls.Add(this.lblProgressText);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "ProgressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Auto-detecting fields";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            bCancelled = true;
            lblProgressText.Text = "Cancelling...";
        }
    }
}
