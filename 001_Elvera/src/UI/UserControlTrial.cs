/*
 * Tells a user without Premium why the checks are hidden and offers two ways on. ShowTrialMode
 * picks the message for the mode. The Check online button takes up to PagesToCheckOnline pages of
 * text from the delegate set by SetGetDocText and sends them through XCore. The Upgrade link opens
 * the subscription page. Until SetGetDocText is called, the button finds no text and only shows a
 * message.
 */
using System;
using System.Windows.Forms;

namespace Elvera.UI
{
    /// <summary>
    /// The free-mode panel shown over the tabs: tells why the checks are not shown, offers to check
    /// the document on the web site instead, and links to the upgrade page.
    /// </summary>
    public class UserControlTrial : UserControl
    {
        /// <summary>
        /// How many pages of the document are sent to the online check.
        /// </summary>
        private const int PagesToCheckOnline = 10;

        /// <summary>
        /// Stays null until SetGetDocText is called; a null delegate counts as a document with no
        /// text.
        /// </summary>
        private GetDocText _getDocText;

        private Label labelInfo;
        private Button buttonCheckOnline;
        private LinkLabel linkLabelUpgrade;

        public UserControlTrial()
        {
            InitializeComponent();
        }

        public void ShowTrialMode(TrialMode trialMode)
        {
            switch (trialMode)
            {
                case TrialMode.Free:
                    labelInfo.Text = "You are using the free version of Elvera. You can check your text online, or upgrade to Premium to review the mistakes in this pane.";
                    break;
                case TrialMode.FreeWasPremium:
                    labelInfo.Text = "Your Premium subscription has expired. You can check your text online, or renew Premium to review mistakes in the document again.";
                    break;
                case TrialMode.LimitsOver:
                    labelInfo.Text = "You have reached today's limit of checks of the free version. You can check your text online, or upgrade to Premium to check without limits.";
                    break;
                // Any other mode, such as NotTrial, leaves the label empty.
                default:
                    labelInfo.Text = "";
                    break;
            }
        }

        public void SetGetDocText(GetDocText getDocText)
        {
            _getDocText = getDocText;
        }

        private void buttonCheckOnline_Click(object sender, EventArgs e)
        {
            // XDocChecker's GetDocText allows 1800 characters a page, so 10 pages caps the text at
            // 18000 characters. A longer main text is cut there.
            string text = _getDocText != null ? _getDocText(PagesToCheckOnline) : null;
            // Null or empty text only shows a message; nothing is sent.
            if (string.IsNullOrEmpty(text))
            {
                MessageBox.Show("The document has no text to check.", "Elvera");
                return;
            }
            // SendTextToCheckOnline opens the page the server answers and returns null, or returns
            // the error text.
            Cursor = Cursors.WaitCursor;
            string error = XCore.SendTextToCheckOnline(text);
            // The cursor is restored before any error box appears, so the box does not show a wait
            // cursor.
            Cursor = Cursors.Default;
            if (error != null)
                MessageBox.Show("Can't send the text to check online: " + error, "Elvera");
        }

        private void linkLabelUpgrade_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            XCore.OpenSubscribeUrl();
        }

        private void InitializeComponent()
        {
            this.labelInfo = new System.Windows.Forms.Label();
            this.buttonCheckOnline = new System.Windows.Forms.Button();
            this.linkLabelUpgrade = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelInfo.Location = new System.Drawing.Point(12, 12);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(276, 80);
            this.labelInfo.TabIndex = 0;
            // 
            // buttonCheckOnline
            // 
            this.buttonCheckOnline.Location = new System.Drawing.Point(12, 100);
            this.buttonCheckOnline.Name = "buttonCheckOnline";
            this.buttonCheckOnline.Size = new System.Drawing.Size(140, 25);
            this.buttonCheckOnline.TabIndex = 1;
            this.buttonCheckOnline.Text = "Check online";
            this.buttonCheckOnline.UseVisualStyleBackColor = true;
            this.buttonCheckOnline.Click += new System.EventHandler(this.buttonCheckOnline_Click);
            // 
            // linkLabelUpgrade
            // 
            this.linkLabelUpgrade.AutoSize = true;
            this.linkLabelUpgrade.Location = new System.Drawing.Point(12, 138);
            this.linkLabelUpgrade.Name = "linkLabelUpgrade";
            this.linkLabelUpgrade.TabIndex = 2;
            this.linkLabelUpgrade.TabStop = true;
            this.linkLabelUpgrade.Text = "Upgrade to Premium";
            this.linkLabelUpgrade.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelUpgrade_LinkClicked);
            // 
            // UserControlTrial
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.buttonCheckOnline);
            this.Controls.Add(this.linkLabelUpgrade);
            this.Name = "UserControlTrial";
            this.Size = new System.Drawing.Size(300, 200);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
