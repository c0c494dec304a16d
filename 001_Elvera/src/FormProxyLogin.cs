/*
 * Checks the connection to the check server on a background thread before login and shows the
 * status in a non-modal form. The worker posts its result back with BeginInvoke, and
 * CheckConnectionComplete then either closes the form by itself or updates the status label.
 * _closed is set in FormClosing and keeps late results and the proxy-settings callback away from a
 * closing form. _continue picks which callback FormClosed runs.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Elvera
{
    /// <summary>
    /// The connection step before logging in: tries the check server through the current proxy
    /// settings and, when that fails, lets the user open FormProxy and retry, or continue anyway.
    /// Exactly one of onContinue and runOnClose runs: onContinue when the login goes on (the next
    /// step then owns runOnClose), runOnClose when the user cancels.
    /// </summary>
    public class FormProxyLogin : Form
    {
        private MethodInvoker _onContinue;
        private MethodInvoker _runOnClose;
        private bool _showAlways;
        /// <summary>
        /// True only after a successful automatic check or the Continue button; Cancel, Escape and
        /// the close box leave it false, which routes FormClosed to runOnClose.
        /// </summary>
        private bool _continue;
        /// <summary>
        /// Read by the worker thread and by callbacks that can arrive after the user has already
        /// closed the form.
        /// </summary>
        private bool _closed;

        private Label labelStatus;
        private Button buttonProxySettings;
        private Button buttonContinue;
        private Button buttonCancel;

        public FormProxyLogin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// showAlways false goes on by itself as soon as the connection works; true keeps the form
        /// open until the user continues.
        /// </summary>
        public static void Login(bool showAlways, MethodInvoker onContinue, MethodInvoker runOnClose)
        {
            FormProxyLogin form = new FormProxyLogin();
            form._showAlways = showAlways;
            form._onContinue = onContinue;
            form._runOnClose = runOnClose;
            form.Show();
            // Show comes first so the form has a window handle before the worker can call
            // BeginInvoke.
            form.StartCheck();
        }

        private void StartCheck()
        {
            labelStatus.ForeColor = System.Drawing.SystemColors.WindowText;
            labelStatus.Text = "Connecting to the Elvera server...";
            // The button is disabled until this check's result arrives, so the proxy settings
            // window can't start a second check that overlaps it.
            buttonProxySettings.Enabled = false;
            Thread thread = new Thread(CheckConnection);
            // A background thread does not keep the process alive if the application exits while
            // TryConnect is still waiting.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Worker-thread body; the result goes back to the UI thread unless the form has closed.
        /// </summary>
        private void CheckConnection()
        {
            string errorMessage = null;
            bool success = false;
            try
            {
                XCore.SetEnglishCulture();
                success = XProxy.Proxy.TryConnect(Properties.Settings.Default.UrlCheck,
                    Properties.Settings.Default.LoginTimeout, out errorMessage);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            // The form can close while TryConnect waits, and BeginInvoke on a closed form can
            // throw; the empty catch drops the result in that race.
            if (!_closed)
            {
                try
                {
                    BeginInvoke(new Action<bool, string>(CheckConnectionComplete), success, errorMessage);
                }
                catch
                {
                }
            }
        }

        private void CheckConnectionComplete(bool success, string errorMessage)
        {
            // Checked again on the UI thread, because the form can close between the worker's
            // check and this call running.
            if (_closed)
                return;
            buttonProxySettings.Enabled = true;
            if (success && !_showAlways)
            {
                _continue = true;
                Close();
            }
            else if (success)
            {
                labelStatus.ForeColor = System.Drawing.Color.Green;
                labelStatus.Text = "Connection successful.";
            }
            else
            {
                labelStatus.ForeColor = System.Drawing.Color.Red;
                // For example, with errorMessage "Timed out." the label reads "Can't connect to
                // the Elvera server. Timed out." followed by the proxy hint on a new line.
                labelStatus.Text = "Can't connect to the Elvera server. " + errorMessage +
                    "\r\nIf you connect to the Internet through a proxy server, set it up in the proxy settings.";
            }
        }

        private void buttonProxySettings_Click(object sender, EventArgs e)
        {
            // The connection is tried again once the proxy settings window closes.
            FormProxy.ShowFormProxy(delegate
                {
                    if (!_closed)
                        StartCheck();
                });
        }

        private void buttonContinue_Click(object sender, EventArgs e)
        {
            _continue = true;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FormProxyLogin_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Set in FormClosing so the flag is already up before FormClosed runs the next step's
            // callbacks.
            _closed = true;
        }

        private void FormProxyLogin_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_continue)
            {
                if (_onContinue != null)
                    _onContinue();
            }
            else if (_runOnClose != null)
            {
                _runOnClose();
            }
        }

        private void InitializeComponent()
        {
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonProxySettings = new System.Windows.Forms.Button();
            this.buttonContinue = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(20, 16);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(380, 70);
            this.labelStatus.TabIndex = 0;
            // 
            // buttonProxySettings
            // 
            this.buttonProxySettings.Location = new System.Drawing.Point(20, 96);
            this.buttonProxySettings.Name = "buttonProxySettings";
            this.buttonProxySettings.Size = new System.Drawing.Size(120, 23);
            this.buttonProxySettings.TabIndex = 1;
            this.buttonProxySettings.Text = "Proxy settings...";
            this.buttonProxySettings.UseVisualStyleBackColor = true;
            this.buttonProxySettings.Click += new System.EventHandler(this.buttonProxySettings_Click);
            // 
            // buttonContinue
            // 
            this.buttonContinue.Location = new System.Drawing.Point(244, 96);
            this.buttonContinue.Name = "buttonContinue";
            this.buttonContinue.Size = new System.Drawing.Size(75, 23);
            this.buttonContinue.TabIndex = 2;
            this.buttonContinue.Text = "Continue";
            this.buttonContinue.UseVisualStyleBackColor = true;
            this.buttonContinue.Click += new System.EventHandler(this.buttonContinue_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(325, 96);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FormProxyLogin
            // 
            this.AcceptButton = this.buttonContinue;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(420, 134);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.buttonProxySettings);
            this.Controls.Add(this.buttonContinue);
            this.Controls.Add(this.buttonCancel);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormProxyLogin";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Elvera - Connection";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormProxyLogin_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormProxyLogin_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
