using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web;
using System.Net.Security;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;

namespace Elvera {
	partial class BigButton {
		private IContainer components;

		private Label labelComment;

		private PictureBox pictureBoxArrow;

		private Label labelHeader;

		[System.Diagnostics.DebuggerNonUserCode]
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent() {
			this.labelComment = new System.Windows.Forms.Label();
			this.pictureBoxArrow = new System.Windows.Forms.PictureBox();
			this.labelHeader = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxArrow)).BeginInit();
			this.SuspendLayout();
			// 
			// labelComment
			// 
			this.labelComment.AutoSize = true;
			this.labelComment.Cursor = System.Windows.Forms.Cursors.Default;
			this.labelComment.Font = new System.Drawing.Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.labelComment.ForeColor = System.Drawing.Color.Navy;
			this.labelComment.Location = new System.Drawing.Point(44, 34);
			this.labelComment.Name = "labelComment";
			this.labelComment.Size = new System.Drawing.Size(182, 14);
			this.labelComment.TabIndex = 26;
			this.labelComment.Text = "Log in with e-mail and password";
			this.labelComment.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BigButton_MouseDown);
			this.labelComment.MouseEnter += new EventHandler(this.BigButton_MouseEnter);
			this.labelComment.MouseLeave += new EventHandler(this.BigButton_MouseLeave);
			this.labelComment.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BigButton_MouseUp);
			// 
			// pictureBoxArrow
			// 
			this.pictureBoxArrow.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.pictureBoxArrow.Cursor = System.Windows.Forms.Cursors.Default;
			this.pictureBoxArrow.Image = Elvera.Properties.Resources.GreenArrow;
			this.pictureBoxArrow.Location = new System.Drawing.Point(8, 14);
			this.pictureBoxArrow.Name = "pictureBoxArrow";
			this.pictureBoxArrow.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxArrow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBoxArrow.TabIndex = 25;
			this.pictureBoxArrow.TabStop = false;
			this.pictureBoxArrow.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BigButton_MouseDown);
			this.pictureBoxArrow.MouseEnter += new EventHandler(this.BigButton_MouseEnter);
			this.pictureBoxArrow.MouseLeave += new EventHandler(this.BigButton_MouseLeave);
			this.pictureBoxArrow.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BigButton_MouseUp);
			// 
			// labelHeader
			// 
			this.labelHeader.AutoSize = true;
			this.labelHeader.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.labelHeader.Font = new System.Drawing.Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this.labelHeader.ForeColor = System.Drawing.Color.Navy;
			this.labelHeader.Location = new System.Drawing.Point(41, 10);
			this.labelHeader.Name = "labelHeader";
			this.labelHeader.Size = new System.Drawing.Size(249, 19);
			this.labelHeader.TabIndex = 24;
			this.labelHeader.Text = "I\'m already a Elvera member";
			this.labelHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BigButton_MouseDown);
			this.labelHeader.MouseEnter += new EventHandler(this.BigButton_MouseEnter);
			this.labelHeader.MouseLeave += new EventHandler(this.BigButton_MouseLeave);
			this.labelHeader.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BigButton_MouseUp);
			// 
			// BigButton
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Controls.Add(this.labelComment);
			this.Controls.Add(this.pictureBoxArrow);
			this.Controls.Add(this.labelHeader);
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Name = "BigButton";
			this.Size = new System.Drawing.Size(331, 61);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BigButton_MouseDown);
			this.MouseEnter += new EventHandler(this.BigButton_MouseEnter);
			this.MouseLeave += new EventHandler(this.BigButton_MouseLeave);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BigButton_MouseUp);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxArrow)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
