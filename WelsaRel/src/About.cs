/*
 * Shows the About dialog. The product label is fixed, and the version label is filled from
 * Application.ProductVersion after the controls are built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WelsaRel
{
    /// <summary>
    /// Help > About: the product name and version.
    /// </summary>
    public class About : Form
    {
        private Label lblProduct;
        private Label lblVersion;
        private Button btnOK;

        public About()
        {
            InitializeComponent();
            lblVersion.Text = "Version " + Application.ProductVersion;
        }

        private void InitializeComponent()
        {
            this.lblProduct = new Label();
            this.lblVersion = new Label();
            this.btnOK = new Button();
            this.SuspendLayout();
            //
            // lblProduct
            //
            this.lblProduct.Font = new Font(FontFamily.GenericSansSerif, 12F, FontStyle.Bold);
            this.lblProduct.Location = new Point(12, 12);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new Size(300, 24);
            this.lblProduct.Text = "Taltebex PDF Form Filler";
            //
            // lblVersion
            //
            this.lblVersion.Location = new Point(12, 42);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new Size(300, 20);
            //
            // btnOK
            //
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(237, 72);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            //
            // About
            //
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new Size(324, 107);
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About";
            this.ResumeLayout(false);
        }
    }
}
