/*
 * A modal dialog that downloads Update.zip and then starts an external updater.
 * DownloadAndRunUpdate fills in the updater path and arguments and blocks in ShowDialog. The
 * Download button starts an asynchronous WebClient download through the configured proxy. The
 * completion event is passed back to the form through Invoke, unless the form has already closed.
 * On success the updater is started and DialogResult becomes OK. _downloading controls the button
 * state, and _closed keeps late callbacks from touching a closed form.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.ComponentModel;

using Elvera.Properties;

namespace Elvera.UI
{
	public class FormDownloadUpdate : Form
	{
		/// <summary>
		/// Passed unchanged as the command line of the updater process.
		/// </summary>
		private string _elveraUpdaterArgs = "";

		/// <summary>
		/// Checked for existence only after the download finishes.
		/// </summary>
		private FileInfo _updater;

		private bool _downloading;

		/// <summary>
		/// Set in FormClosing, so download callbacks that arrive after closing are ignored.
		/// </summary>
		private bool _closed;

		private FormDownloadUpdate()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Returns true only when the download succeeded and the updater process was started;
		/// Cancel, errors or closing give false.
		/// </summary>
		public static bool DownloadAndRunUpdate(FileInfo updater, string elveraUpdaterArgs)
		{
			var form = new FormDownloadUpdate {
				_elveraUpdaterArgs = elveraUpdaterArgs,
				_updater = updater
			};

			return form.ShowDialog() == DialogResult.OK;
		}

		private void buttonUpdate_Click(object sender, EventArgs e)
		{
			try
			{
				this._downloading = true;
				this.UpdateButtons();
				// Repaints at once so the disabled buttons and the wait image show before the
				// download is set up.
				this.Refresh();

				WebClient client = new WebClient();
				client.DownloadFileCompleted += DownloadFileCompleted;

				// The URL is built by plain concatenation, so UrlUpdates must end with a '/' for
				// Update.zip to be appended as a path segment.
				var url = new Uri(Settings.Default.UrlUpdates + "Update.zip");

				XProxy.Proxy.Apply(client, url);

				FileInfo file = new FileInfo(XCore.GetAssemblyFolderPath() + @"\Update.zip");
				if(file.Exists) { file.Delete(); }

				// Returns immediately; the result arrives later in DownloadFileCompleted.
				client.DownloadFileAsync(url, file.FullName);
			}
			catch(Exception exp)
			{
				ShowError(exp);
			}
		}

		private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			InvokeIfNotClosed(new Action<Exception>(DownloadComplete), e.Error);
		}

		private void DownloadComplete(Exception error)
		{
			try
			{
				// Checked again because the form can close between the Invoke call and this code
				// running.
				if(!_closed)
				{
					if(error == null)
					{
						if(_updater.Exists)
						{
							Process.Start(_updater.FullName, _elveraUpdaterArgs);
							// Setting DialogResult closes the modal form and makes ShowDialog
							// return OK.
							this.DialogResult = DialogResult.OK;
						}
						else
						{
							ShowMessage("Error: Quadeza updater not found", true);
						}
					}
					else
					{
						ShowError(error);
					}
				}
			}
			catch(Exception ex)
			{
				ShowError(ex);
			}
		}

		private void ShowError(Exception ex)
		{
			if(!this._closed)
			{
				// Re-enables the buttons so the user can retry or change the proxy.
				this._downloading = false;
				this.UpdateButtons();
				this.ShowMessage("Error downloading update: " + ex.Message, true);
			}
		}

		private void ShowMessage(string msg, bool error)
		{
			if(error)
			{
				this.labelErrorMessage.ForeColor = Color.Red;
			}
			else
			{
				this.labelErrorMessage.ForeColor = SystemColors.WindowText;
			}

			this.labelErrorMessage.Text = msg;
		}

		private void UpdateButtons()
		{
			if(this._downloading)
			{
				this.buttonUpdate.Enabled = false;
				this.buttonProxySettings.Enabled = false;
				this.pictureBoxPleaseWait.Visible = true;
				this.buttonUpdate.Text = "Downloading...";
			}
			else
			{
				this.buttonUpdate.Enabled = true;
				this.buttonProxySettings.Enabled = true;
				this.pictureBoxPleaseWait.Visible = false;
				this.buttonUpdate.Text = "Download";
			}
		}

		private void InvokeIfNotClosed(Delegate method, params object[] args)
		{
			if(!this._closed)
			{
				try
				{
					// Invoke waits until the UI thread has run the delegate; any exception from it
					// is swallowed.
					this.Invoke(method, args);
				}
				catch { }
			}
		}

		private void FormDownloadUpdate_FormClosing(object sender, FormClosingEventArgs e)
		{
			this._closed = true;
		}

		private void buttonProxySettings_Click(object sender, EventArgs e)
		{
			// The form stays disabled until the delegate passed to ShowFormProxy sets Enabled back
			// to true.
			this.Enabled = false;
			FormProxy.ShowFormProxy(delegate { this.Enabled = true; });
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// Closes the dialog; a download still in progress is not stopped, but _closed makes
			// its completion be ignored.
			this.DialogResult = DialogResult.Cancel;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDownloadUpdate));
			this.labelErrorMessage = new System.Windows.Forms.Label();
			this.buttonUpdate = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelDelimiter = new System.Windows.Forms.Panel();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.pictureBoxPleaseWait = new System.Windows.Forms.PictureBox();
			this.labelHeader = new System.Windows.Forms.Label();
			this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.timerShowPleaseWait = new System.Windows.Forms.Timer();
			this.pictureBoxElveraIcon = new System.Windows.Forms.PictureBox();
			this.buttonProxySettings = new System.Windows.Forms.Button();
			this.panelButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPleaseWait)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxElveraIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// labelErrorMessage
			// 
			this.labelErrorMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labelErrorMessage.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelErrorMessage.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelErrorMessage.Location = new System.Drawing.Point(56, 51);
			this.labelErrorMessage.Name = "labelErrorMessage";
			this.labelErrorMessage.Size = new System.Drawing.Size(462, 77);
			this.labelErrorMessage.TabIndex = 30;
			this.labelErrorMessage.Text = "Click Download to start downloading update.";
			// 
			// buttonUpdate
			// 
			this.buttonUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonUpdate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.buttonUpdate.Location = new System.Drawing.Point(323, 11);
			this.buttonUpdate.Name = "buttonUpdate";
			this.buttonUpdate.Size = new System.Drawing.Size(114, 23);
			this.buttonUpdate.TabIndex = 2;
			this.buttonUpdate.Text = "Download";
			this.buttonUpdate.UseVisualStyleBackColor = true;
			this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.buttonCancel.Location = new System.Drawing.Point(443, 11);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// panelDelimiter
			// 
			this.panelDelimiter.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.panelDelimiter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelDelimiter.Location = new System.Drawing.Point(0, 137);
			this.panelDelimiter.Name = "panelDelimiter";
			this.panelDelimiter.Size = new System.Drawing.Size(530, 1);
			this.panelDelimiter.TabIndex = 28;
			// 
			// panelButtons
			// 
			this.panelButtons.BackColor = System.Drawing.SystemColors.Control;
			this.panelButtons.Controls.Add(this.buttonProxySettings);
			this.panelButtons.Controls.Add(this.pictureBoxPleaseWait);
			this.panelButtons.Controls.Add(this.buttonUpdate);
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.ForeColor = System.Drawing.SystemColors.WindowText;
			this.panelButtons.Location = new System.Drawing.Point(0, 138);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(530, 44);
			this.panelButtons.TabIndex = 27;
			// 
			// pictureBoxPleaseWait
			// 
			this.pictureBoxPleaseWait.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBoxPleaseWait.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxPleaseWait.Image")));
			this.pictureBoxPleaseWait.Location = new System.Drawing.Point(295, 11);
			this.pictureBoxPleaseWait.Name = "pictureBoxPleaseWait";
			this.pictureBoxPleaseWait.Size = new System.Drawing.Size(22, 23);
			this.pictureBoxPleaseWait.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBoxPleaseWait.TabIndex = 4;
			this.pictureBoxPleaseWait.TabStop = false;
			this.pictureBoxPleaseWait.Visible = false;
			// 
			// labelHeader
			// 
			this.labelHeader.AutoSize = true;
			this.labelHeader.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelHeader.ForeColor = System.Drawing.Color.MediumBlue;
			this.labelHeader.Location = new System.Drawing.Point(55, 13);
			this.labelHeader.Name = "labelHeader";
			this.labelHeader.Size = new System.Drawing.Size(407, 23);
			this.labelHeader.TabIndex = 26;
			this.labelHeader.Text = "A new version of Elvera Add-In is available";
			// 
			// timerShowPleaseWait
			// 
			this.timerShowPleaseWait.Interval = 500;
			// 
			// pictureBoxElveraIcon
			// 
			this.pictureBoxElveraIcon.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.pictureBoxElveraIcon.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxElveraIcon.Image")));
			this.pictureBoxElveraIcon.Location = new System.Drawing.Point(15, 10);
			this.pictureBoxElveraIcon.Name = "pictureBoxElveraIcon";
			this.pictureBoxElveraIcon.Size = new System.Drawing.Size(28, 54);
			this.pictureBoxElveraIcon.TabIndex = 25;
			this.pictureBoxElveraIcon.TabStop = false;
			// 
			// buttonProxySettings
			// 
			this.buttonProxySettings.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.buttonProxySettings.Location = new System.Drawing.Point(15, 11);
			this.buttonProxySettings.Name = "buttonProxySettings";
			this.buttonProxySettings.Size = new System.Drawing.Size(134, 23);
			this.buttonProxySettings.TabIndex = 6;
			this.buttonProxySettings.Text = "Proxy settings...";
			this.buttonProxySettings.UseVisualStyleBackColor = true;
			this.buttonProxySettings.Click += new System.EventHandler(this.buttonProxySettings_Click);
			// 
			// FormDownloadUpdate
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.ClientSize = new System.Drawing.Size(530, 182);
			this.Controls.Add(this.labelErrorMessage);
			this.Controls.Add(this.panelDelimiter);
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.labelHeader);
			this.Controls.Add(this.pictureBoxElveraIcon);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "FormDownloadUpdate";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "A new version of Elvera Add-In is available";
			this.TopMost = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDownloadUpdate_FormClosing);
			this.panelButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxPleaseWait)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxElveraIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.ComponentModel.IContainer components;

		private Label labelErrorMessage;

		private Button buttonUpdate;

		private Button buttonCancel;

		private Panel panelDelimiter;

		private Panel panelButtons;

		private PictureBox pictureBoxPleaseWait;

		private Label labelHeader;

		private BackgroundWorker backgroundWorker;

		private Timer timerShowPleaseWait;

		private PictureBox pictureBoxElveraIcon;

		private Button buttonProxySettings;
	}
}
