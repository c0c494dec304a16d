using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web;
using System.Net.Security;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;

namespace Elvera {
	partial class FormInfoMessage {
		private IContainer components;

		internal Label LabelMessage;

		internal Timer TimerHide;

		private PictureBox pictureBoxElveraIcon;

		private OfficeButton buttonUndo;

		[System.Diagnostics.DebuggerNonUserCode]
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.LabelMessage = new System.Windows.Forms.Label();
			this.TimerHide = new System.Windows.Forms.Timer(this.components);
			this.pictureBoxElveraIcon = new System.Windows.Forms.PictureBox();
			this.buttonUndo = new Elvera.OfficeButton();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxElveraIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// LabelMessage
			// 
			this.LabelMessage.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
									| AnchorStyles.Left)
									| AnchorStyles.Right)));
			this.LabelMessage.AutoEllipsis = true;
			this.LabelMessage.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.LabelMessage.Location = new System.Drawing.Point(54, 9);
			this.LabelMessage.Name = "LabelMessage";
			this.LabelMessage.Size = new System.Drawing.Size(300, 46);
			this.LabelMessage.TabIndex = 0;
			this.LabelMessage.Text = "Message\r\nMessage\r\nMessage";
			this.LabelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.LabelMessage.MouseDown += new MouseEventHandler(this.FormInfoMessage_MouseDown);
			this.LabelMessage.MouseMove += new MouseEventHandler(this.FormInfoMessage_MouseMove);
			this.LabelMessage.MouseUp += new MouseEventHandler(this.FormInfoMessage_MouseUp);
			// 
			// TimerHide
			// 
			this.TimerHide.Tick += new EventHandler(this.TimerHide_Tick);
			// 
			// pictureBoxElveraIcon
			// 
			this.pictureBoxElveraIcon.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.pictureBoxElveraIcon.Image = Elvera.Properties.Resources.ElveraLogoSmall;
			this.pictureBoxElveraIcon.Location = new System.Drawing.Point(12, 9);
			this.pictureBoxElveraIcon.Name = "pictureBoxElveraIcon";
			this.pictureBoxElveraIcon.Size = new System.Drawing.Size(23, 41);
			this.pictureBoxElveraIcon.TabIndex = 1;
			this.pictureBoxElveraIcon.TabStop = false;
			this.pictureBoxElveraIcon.MouseDown += new MouseEventHandler(this.FormInfoMessage_MouseDown);
			this.pictureBoxElveraIcon.MouseMove += new MouseEventHandler(this.FormInfoMessage_MouseMove);
			this.pictureBoxElveraIcon.MouseUp += new MouseEventHandler(this.FormInfoMessage_MouseUp);
			// 
			// buttonUndo
			// 
			this.buttonUndo.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.buttonUndo.BackColor = System.Drawing.SystemColors.Control;
			this.buttonUndo.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.buttonUndo.ButtonState = Elvera.ButtonState.None;
			this.buttonUndo.Cursor = System.Windows.Forms.Cursors.Default;
			this.buttonUndo.FlatAppearance.BorderSize = 0;
			this.buttonUndo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonUndo.HorizontalOrientation = true;
			this.buttonUndo.Image = Elvera.Properties.Resources.undo;
			this.buttonUndo.ImageOffset = 4;
			this.buttonUndo.Location = new System.Drawing.Point(294, 58);
			this.buttonUndo.Name = "buttonUndo";
			this.buttonUndo.Size = new System.Drawing.Size(60, 23);
			this.buttonUndo.TabIndex = 26;
			this.buttonUndo.Text = "Undo";
			this.buttonUndo.TextOffset = 20;
			this.buttonUndo.UseVisualStyleBackColor = false;
			this.buttonUndo.Click += new EventHandler(this.buttonUndo_Click);
			this.buttonUndo.MouseMove += new MouseEventHandler(this.FormInfoMessage_MouseMove);
			// 
			// FormInfoMessage
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.ClientSize = new System.Drawing.Size(366, 87);
			this.Controls.Add(this.buttonUndo);
			this.Controls.Add(this.pictureBoxElveraIcon);
			this.Controls.Add(this.LabelMessage);
			this.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormInfoMessage";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.StartPosition = FormStartPosition.Manual;
			this.TopMost = true;
			this.FormClosing += new FormClosingEventHandler(this.FormInfoMessage_FormClosing);
			this.MouseDown += new MouseEventHandler(this.FormInfoMessage_MouseDown);
			this.MouseEnter += new EventHandler(this.FormInfoMessage_MouseEnter);
			this.MouseLeave += new EventHandler(this.FormInfoMessage_MouseLeave);
			this.MouseMove += new MouseEventHandler(this.FormInfoMessage_MouseMove);
			this.MouseUp += new MouseEventHandler(this.FormInfoMessage_MouseUp);
			this.Move += new EventHandler(this.FormInfoMessage_Move);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxElveraIcon)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
