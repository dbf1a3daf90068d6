/*
 * Collects the user's details for registration. The loop lays out one label and one box per row,
 * 28 pixels apart, with tab order following row order. The boxes are public so a caller can read
 * them after ShowDialog. OK closes the dialog only once Utils.IsEmailValid accepts the e-mail,
 * while Cancel closes it through its own DialogResult.
 */
namespace Taltebex.CheckForUpdate
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Asks for the user's details when the update server requires registration; OK is refused until
	/// the e-mail address is valid.
	/// </summary>
	internal class HiddenRegistrationForm : System.Windows.Forms.Form
	{
		public System.Windows.Forms.TextBox tbEmail;
		public System.Windows.Forms.TextBox tbFirstName;
		public System.Windows.Forms.TextBox tbLastName;
		public System.Windows.Forms.TextBox tbCompany;
		public System.Windows.Forms.TextBox tbPass;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public HiddenRegistrationForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.tbEmail = new System.Windows.Forms.TextBox();
			this.tbFirstName = new System.Windows.Forms.TextBox();
			this.tbLastName = new System.Windows.Forms.TextBox();
			this.tbCompany = new System.Windows.Forms.TextBox();
			this.tbPass = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			string[] captions = { "E-mail:", "First name:", "Last name:", "Company:", "Password:" };
			TextBox[] boxes = { tbEmail, tbFirstName, tbLastName, tbCompany, tbPass };
			for (int i = 0; i < boxes.Length; i++)
			{
				Label label = new Label();
				label.Location = new System.Drawing.Point(12, 15 + i * 28);
				label.Size = new System.Drawing.Size(80, 20);
				label.Text = captions[i];
				boxes[i].Location = new System.Drawing.Point(96, 12 + i * 28);
				boxes[i].Size = new System.Drawing.Size(228, 20);
				boxes[i].TabIndex = i;
				this.Controls.Add(label);
				this.Controls.Add(boxes[i]);
			}
			this.tbEmail.Name = "tbEmail";
			this.tbFirstName.Name = "tbFirstName";
			this.tbLastName.Name = "tbLastName";
			this.tbCompany.Name = "tbCompany";
			this.tbPass.Name = "tbPass";
			this.tbPass.PasswordChar = '*';
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(168, 156);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(249, 156);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			// 
			// HiddenRegistrationForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(336, 191);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HiddenRegistrationForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Registration";
			this.ResumeLayout(false);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (!Utils.IsEmailValid(tbEmail.Text))
			{
				MessageBox.Show(this, "Please enter a valid e-mail address.", "Registration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				tbEmail.Focus();
				return;
			}
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
	}
}
