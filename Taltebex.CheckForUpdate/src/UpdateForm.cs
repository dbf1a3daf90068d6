/*
 * Drives one update from check to hand-over. When the dialog is shown, it asks Utils for the
 * product's update details, picks the highest build and enables Download. Download passes Utils a
 * LocalUpdateDetails and callbacks, and each callback that touches the dialog is posted to the UI
 * thread with BeginInvoke. On completion, a ZIP update is unpacked and its launcher extracted, the
 * resulting path and download id go to the caller's delegates, and the dialog closes with OK; any
 * failure re-enables Download. Utils reports the update type through SetUpdateType, which the
 * completion step reads.
 */
namespace Taltebex.CheckForUpdate
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// The update dialog: checks the server, shows the newest build, downloads it with progress, pause
	/// and cancel, unzips a FileList update, hands the result back through the delegates and closes
	/// with OK.
	/// </summary>
	public class UpdateForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// This value appears only in lblInfo's text and stays empty unless something assigns it
		/// before the check.
		/// </summary>
		public static string strCurrentProductVersion = "";

		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.Label lblProgress;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Button btnDescription;
		private System.Windows.Forms.Button btnDownload;
		private System.Windows.Forms.Button btnPause;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel panel1;

		private readonly string strProductName;
		private readonly string strQuality;
		private readonly TSetStringValue setStringValue;
		private readonly TSetRegistryValue setRegistryValue;
		private readonly TSetUpdateType setUpdateType;
		private readonly Utils utils;
		/// <summary>
		/// This starts as FileList, which is the same value as ZIP, and changes only through
		/// SetUpdateType.
		/// </summary>
		private UpdateTypes utUpdateType = UpdateTypes.FileList;
		private BBUpdates.UpdateBuildDetails ubdNewest;
		private bool bPaused;
		/// <summary>
		/// The value is 1 while a progress update is posted and not yet run, and 0 otherwise.
		/// </summary>
		private int iProgressQueued;

		public UpdateForm(string strProductName, string strQuality, TSetStringValue setStringValue, TSetRegistryValue setRegistryValue, TSetUpdateType setUpdateType)
		{
			this.strProductName = strProductName;
			this.strQuality = strQuality;
			this.setStringValue = setStringValue;
			this.setRegistryValue = setRegistryValue;
			this.setUpdateType = setUpdateType;
			// Utils gets this form's own SetUpdateType, so the type it reports is both stored here
			// and passed on to the caller's delegate.
			utils = new Utils(new TSetUpdateType(SetUpdateType));
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblInfo = new System.Windows.Forms.Label();
			this.lblProgress = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.btnDescription = new System.Windows.Forms.Button();
			this.btnDownload = new System.Windows.Forms.Button();
			this.btnPause = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(12, 12);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(312, 40);
			this.lblInfo.Text = "Checking for updates...";
			// 
			// btnDescription
			// 
			this.btnDescription.Enabled = false;
			this.btnDescription.Location = new System.Drawing.Point(12, 56);
			this.btnDescription.Name = "btnDescription";
			this.btnDescription.Size = new System.Drawing.Size(100, 23);
			this.btnDescription.Text = "Description...";
			this.btnDescription.Click += new System.EventHandler(this.btnDescription_Click);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(12, 88);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(312, 18);
			// 
			// lblProgress
			// 
			this.lblProgress.Location = new System.Drawing.Point(12, 110);
			this.lblProgress.Name = "lblProgress";
			this.lblProgress.Size = new System.Drawing.Size(312, 18);
			// 
			// btnDownload
			// 
			this.btnDownload.Enabled = false;
			this.btnDownload.Location = new System.Drawing.Point(86, 8);
			this.btnDownload.Name = "btnDownload";
			this.btnDownload.Text = "Download";
			this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
			// 
			// btnPause
			// 
			this.btnPause.Enabled = false;
			this.btnPause.Location = new System.Drawing.Point(167, 8);
			this.btnPause.Name = "btnPause";
			this.btnPause.Text = "Pause";
			this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(248, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnDownload);
			this.panel1.Controls.Add(this.btnPause);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(336, 40);
			// 
			// UpdateForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(336, 176);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.btnDescription);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.lblProgress);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "UpdateForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Check for Update";
			this.Shown += new System.EventHandler(this.UpdateForm_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateForm_FormClosing);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void SetUpdateType(UpdateTypes utValue)
		{
			utUpdateType = utValue;
			if (setUpdateType != null)
				setUpdateType(utValue);
		}

		private void UpdateForm_Shown(object sender, EventArgs e)
		{
			// The check below runs on the UI thread and blocks it until the server answers, so the
			// dialog is painted first.
			Refresh();
			BBUpdates.UpdateCheckDetails details = utils.CheckForUpdate(strProductName, strQuality, false);
			if (details == null)
			{
				lblInfo.Text = "Couldn't check for updates.";
				return;
			}
			if (!details.HasNew || details.Builds == null || details.Builds.Length == 0)
			{
				lblInfo.Text = "Your version " + strCurrentProductVersion + " is up to date.";
				return;
			}
			// The first build is the starting point, so a single build is chosen without any
			// comparison; afterwards a build replaces it whenever IsNewVersionBigger, given the
			// best so far and the candidate, returns true.
			ubdNewest = details.Builds[0];
			foreach (BBUpdates.UpdateBuildDetails build in details.Builds)
			{
				if (Utils.IsNewVersionBigger(ubdNewest.Version, build.Version))
					ubdNewest = build;
			}
			lblInfo.Text = "Version " + ubdNewest.Version + " is available (yours is " + strCurrentProductVersion + ").";
			btnDescription.Enabled = !string.IsNullOrEmpty(ubdNewest.Description);
			btnDownload.Enabled = true;
			btnDownload.Select();
		}

		private void btnDescription_Click(object sender, EventArgs e)
		{
			using (UpdateDescriptionForm form = new UpdateDescriptionForm())
			{
				form.tbText.Text = ubdNewest.Description;
				form.ShowDialog(this);
			}
		}

		private void btnDownload_Click(object sender, EventArgs e)
		{
			LocalUpdateDetails lud = new LocalUpdateDetails();
			lud.strProductName = strProductName;
			lud.strVersion = ubdNewest.Version;
			lud.strDownloadURL = ubdNewest.DownloadURL;

			FileTransferProcessEvents events = new FileTransferProcessEvents();
			// Progress comes per buffer: one update at a time waits for the dialog, so that on a fast
			// link clicks are not queued behind thousands of them.
			events.OnProgressEvent = process =>
			{
				// Exchange returns the old flag, so only the caller that turns it from 0 to 1
				// posts an update. The posted code clears the flag and then reads the newest
				// counts from process, which means skipped buffers lose nothing.
				if (System.Threading.Interlocked.Exchange(ref iProgressQueued, 1) == 0)
					BeginInvoke(new MethodInvoker(() => { iProgressQueued = 0; ShowProgress(process.TransmitedBytes, process.TotalBytes); }));
			};
			events.OnCompleteEvent = process => BeginInvoke(new MethodInvoker(DownloadComplete));
			events.OnErrorEvent = process => BeginInvoke(new MethodInvoker(() => DownloadFailed("The download failed.")));
			events.OnMessageEvent = (process, message) => LogSys.LogInfo(message);

			btnDownload.Enabled = false;
			btnPause.Enabled = true;
			lblInfo.Text = "Downloading version " + ubdNewest.Version + "...";
			// A non-empty result is an error reason and is shown at once; later failures arrive
			// through OnErrorEvent instead.
			string strError = utils.DownloadUpdate(lud, events, false);
			if (strError != "")
				DownloadFailed(strError);
		}

		private void ShowProgress(long transmitted, long total)
		{
			progressBar1.Maximum = 1000;
			// A fixed scale of 0 to 1000 keeps large byte counts inside int. For example, 300 MB
			// of 1200 MB gives 250. Min caps overshoot at 1000, and a total of 0 shows an empty
			// bar.
			progressBar1.Value = total > 0 ? (int)Math.Min(1000, transmitted * 1000 / total) : 0;
			lblProgress.Text = (transmitted / (1024.0 * 1024.0)).ToString("0.000") + " Mb of " + (total / (1024.0 * 1024.0)).ToString("0.0") + " Mb";
		}

		private void DownloadComplete()
		{
			// ZeroProcess runs first on every outcome. After a forced stop, the dialog neither
			// unpacks nor reports a result.
			utils.ZeroProcess();
			if (utils.Get_bForceStopDownload())
				return;
			string strPath = Utils.strTempPath_ForDownload;
			// Because ZIP equals FileList, this branch also runs for the default type; only an MSI
			// type reported through SetUpdateType passes the downloaded file's path unchanged.
			if (utUpdateType == UpdateTypes.ZIP)
			{
				string strUnzipped = "";
				if (!Utils.UnZipArchive(strPath, strProductName, ref strUnzipped))
				{
					DownloadFailed("Archive is corrupted.");
					return;
				}
				// The server may send no BaseDir, so an empty string is passed instead.
				if (!Utils.ExtractLauncher(ubdNewest.BaseDir ?? "", strPath))
				{
					DownloadFailed("Launcher is not extracted.");
					return;
				}
				// After unpacking, the caller receives the unzipped location instead of the
				// archive's path.
				strPath = strUnzipped;
			}
			if (setStringValue != null)
				setStringValue(strPath);
			if (setRegistryValue != null)
				setRegistryValue(strProductName, ubdNewest.DownloadId);
			// Setting DialogResult closes the modal dialog, which raises FormClosing and so also
			// calls StopDownload.
			DialogResult = DialogResult.OK;
		}

		private void DownloadFailed(string strReason)
		{
			utils.ZeroProcess();
			LogSys.LogError("UpdateForm: " + strReason);
			lblInfo.Text = strReason;
			btnPause.Enabled = false;
			btnDownload.Enabled = true;
			btnDownload.Select();
		}

		private void btnPause_Click(object sender, EventArgs e)
		{
			if (bPaused)
				utils.ResumeProcess();
			else
				utils.PauseProcess();
			// Pressing the button repeatedly alternates between PauseProcess and ResumeProcess,
			// and the caption shows the next action.
			bPaused = !bPaused;
			btnPause.Text = bPaused ? "Resume" : "Pause";
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>However the dialog closes, a download still running is stopped, as Cancel does.</summary>
		private void UpdateForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			utils.StopDownload();
		}
	}
}
