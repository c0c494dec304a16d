/*
 * A single-instance profile window whose three action buttons each start a proxy login through
 * FormProxyLogin.Login and then close the window. Each login is given a delegate that in turn
 * calls FormLogin.Login. ShowForm creates the window or brings the existing one forward. The
 * static _instance is cleared on closing and on dispose, so the next ShowForm builds a fresh
 * window.
 */
using System;
using System.Windows.Forms;

using Elvera.Properties;

namespace Elvera
{
	public class FormOpenProfile : Form
	{
		/// <summary>
		/// The one open window, or null when none is open; FormClosing and Dispose both reset it.
		/// </summary>
		private static FormOpenProfile _instance;

		public FormOpenProfile()
		{
			this.InitializeComponent();
		}

		private void bigButtonLogin_ButtonClick(object sender, EventArgs e)
		{
			FormProxyLogin.Login(false, delegate
				{
					FormLogin.Login(true, delegate
						{
							MessageBox.Show("You successfully logged in! Press Elvera button to start check.", "Elvera");
						}, null);
				}, null);

			// Close runs as soon as FormProxyLogin.Login returns; it does not wait for the nested
			// FormLogin.Login delegate.
			this.Close();
		}

		public static void ShowForm()
		{
			// A stored instance that is already disposed matches neither branch, so nothing is
			// shown.
			if(_instance == null)
			{
				_instance = new FormOpenProfile();
				_instance.Show();
			}
			else if(!_instance.IsDisposed)
			{
				_instance.BringToFront();
				_instance.Show();
			}
		}

		private void buttonChangePassword_ButtonClick(object sender, EventArgs e)
		{
			// The catch only sees exceptions thrown while Login or Close is running here, not ones
			// thrown later inside the delegates.
			try
			{
				FormProxyLogin.Login(false, delegate
					{
						// Passes XCore.OpenProfileUrl as the delegate for FormLogin.Login to call.
						FormLogin.Login(false, XCore.OpenProfileUrl, null);
					}, null);
				this.Close();
			}
			catch
			{
				MessageBox.Show("Can't open link. Please try open it manually.");
			}
		}

		private void buttonManageYourSubscription_ButtonClick(object sender, EventArgs e)
		{
			try
			{
				FormProxyLogin.Login(false, delegate
					{
						FormLogin.Login(false, XCore.OpenProfileUrl, null);
					}, null);
				this.Close();
			}
			catch
			{
				MessageBox.Show("Can't open link. Please try open it manually.");
			}
		}

		private void FormOpenProfile_FormClosing(object sender, FormClosingEventArgs e)
		{
			_instance = null;
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && this.components != null)
			{
				_instance = null;
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOpenProfile));
			this.panelDelimiter = new System.Windows.Forms.Panel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.pictureBoxElveraIcon = new System.Windows.Forms.PictureBox();
			this.bigButtonLogin = new Elvera.BigButton();
			this.buttonManageYourSubscription = new Elvera.BigButton();
			this.buttonChangePassword = new Elvera.BigButton();
			this.panelButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxElveraIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// panelDelimiter
			// 
			this.panelDelimiter.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this.panelDelimiter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelDelimiter.Location = new System.Drawing.Point(0, 196);
			this.panelDelimiter.Name = "panelDelimiter";
			this.panelDelimiter.Size = new System.Drawing.Size(416, 1);
			this.panelDelimiter.TabIndex = 24;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.buttonCancel.Location = new System.Drawing.Point(329, 11);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// panelButtons
			// 
			this.panelButtons.BackColor = System.Drawing.SystemColors.Control;
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.ForeColor = System.Drawing.SystemColors.WindowText;
			this.panelButtons.Location = new System.Drawing.Point(0, 197);
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(416, 44);
			this.panelButtons.TabIndex = 23;
			// 
			// pictureBoxElveraIcon
			// 
			this.pictureBoxElveraIcon.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.pictureBoxElveraIcon.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxElveraIcon.Image")));
			this.pictureBoxElveraIcon.Location = new System.Drawing.Point(27, 18);
			this.pictureBoxElveraIcon.Name = "pictureBoxElveraIcon";
			this.pictureBoxElveraIcon.Size = new System.Drawing.Size(28, 54);
			this.pictureBoxElveraIcon.TabIndex = 21;
			this.pictureBoxElveraIcon.TabStop = false;
			// 
			// bigButtonLogin
			// 
			this.bigButtonLogin.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.bigButtonLogin.CommentText = "";
			this.bigButtonLogin.Cursor = System.Windows.Forms.Cursors.Default;
			this.bigButtonLogin.HeaderText = "Log in under a different account";
			this.bigButtonLogin.Location = new System.Drawing.Point(66, 124);
			this.bigButtonLogin.Name = "bigButtonLogin";
			this.bigButtonLogin.Size = new System.Drawing.Size(288, 47);
			this.bigButtonLogin.TabIndex = 2;
			this.bigButtonLogin.ButtonClick += new System.EventHandler(this.bigButtonLogin_ButtonClick);
			// 
			// buttonManageYourSubscription
			// 
			this.buttonManageYourSubscription.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.buttonManageYourSubscription.CommentText = "";
			this.buttonManageYourSubscription.Cursor = System.Windows.Forms.Cursors.Default;
			this.buttonManageYourSubscription.HeaderText = "Manage your subscription";
			this.buttonManageYourSubscription.Location = new System.Drawing.Point(66, 18);
			this.buttonManageYourSubscription.Name = "buttonManageYourSubscription";
			this.buttonManageYourSubscription.Size = new System.Drawing.Size(288, 47);
			this.buttonManageYourSubscription.TabIndex = 0;
			this.buttonManageYourSubscription.ButtonClick += new System.EventHandler(this.buttonManageYourSubscription_ButtonClick);
			// 
			// buttonChangePassword
			// 
			this.buttonChangePassword.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.buttonChangePassword.CommentText = "";
			this.buttonChangePassword.Cursor = System.Windows.Forms.Cursors.Default;
			this.buttonChangePassword.HeaderText = "Change password";
			this.buttonChangePassword.Location = new System.Drawing.Point(66, 71);
			this.buttonChangePassword.Name = "buttonChangePassword";
			this.buttonChangePassword.Size = new System.Drawing.Size(288, 47);
			this.buttonChangePassword.TabIndex = 1;
			this.buttonChangePassword.ButtonClick += new System.EventHandler(this.buttonChangePassword_ButtonClick);
			// 
			// FormOpenProfile
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.ClientSize = new System.Drawing.Size(416, 241);
			this.Controls.Add(this.buttonChangePassword);
			this.Controls.Add(this.buttonManageYourSubscription);
			this.Controls.Add(this.bigButtonLogin);
			this.Controls.Add(this.panelDelimiter);
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.pictureBoxElveraIcon);
			this.MaximizeBox = false;
			this.Name = "FormOpenProfile";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Elvera";
			this.TopMost = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormOpenProfile_FormClosing);
			this.panelButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxElveraIcon)).EndInit();
			this.ResumeLayout(false);

		}

		private System.ComponentModel.IContainer components;

		private BigButton bigButtonLogin;

		private Panel panelDelimiter;

		private Button buttonCancel;

		private Panel panelButtons;

		private PictureBox pictureBoxElveraIcon;

		private BigButton buttonManageYourSubscription;

		private BigButton buttonChangePassword;
	}
}
