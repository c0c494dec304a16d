/*
 * A single-instance WinForms window for editing the application's proxy settings: mode, manual
 * address and port, configuration-script address, and optional credentials. The constructor copies
 * the current XProxy.Proxy into the controls, and UpdateControls enables only the inputs that the
 * chosen mode and the authentication checkbox need. Save builds a new XProxy from the controls and
 * replaces the global one. Check connection builds the same object into _proxy, tests it on a
 * background thread, and returns the result to the UI thread through InvokeIfNotClosed. _closed,
 * set when closing begins, makes late results from that thread be dropped.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elvera
{
    public class FormProxy : Form
    {
        /// <summary>
        /// Callback from ShowFormProxy, run once after the window has closed.
        /// </summary>
        private MethodInvoker _runOnClose;
        /// <summary>
        /// The open window, or null; FormProxy_FormClosed resets it so ShowFormProxy can open a new
        /// one.
        /// </summary>
        private static FormProxy _instance;
        /// <summary>
        /// Last object built by CreateProxyByControls; the check thread reads it after the UI
        /// thread writes it.
        /// </summary>
        private XProxy _proxy;
        private System.Threading.Thread _threadCheckSettings;
        /// <summary>
        /// True while a check is running; UpdateButtons disables both action buttons while it is
        /// set.
        /// </summary>
        private bool _connecting;
        /// <summary>
        /// Written on the worker thread by TryConnect or the catch, then read on the UI thread in
        /// CheckSettingsComplete.
        /// </summary>
        private string _errorMessage;
        /// <summary>
        /// Set in FormClosing so results arriving afterwards are not applied to a closing form.
        /// </summary>
        private bool _closed;

        private IContainer components;
        private Label labelErrorMessage;
        private CheckBox checkBoxDoNotMask;
        private TextBox textBoxPwd;
        private TextBox textBoxLogin;
        private PictureBox pictureBoxPleaseWait;
        private Button buttonSave;
        private Label label2;
        private Label label3;
        private Panel panelDelimiter;
        private Panel panelButtons;
        private Button buttonClose;
        private Label label1;
        private PictureBox pictureBoxElveraIcon;
        private TextBox textBoxProxyUrl;
        private Label labelAddress;
        private Label labelPort;
        private TextBox textBoxPort;
        private TextBox textBoxDomain;
        private Label label6;
        private RadioButton radioButtonAuto;
        private RadioButton radioButtonManual;
        private RadioButton radioButtonScript;
        private TextBox textBoxScriptAddress;
        private Label labelScriptAddress;
        private Button buttonCheckSettings;
        private RadioButton radioButtonNoProxy;
        private Panel panelFreeTrial;
        private CheckBox checkBoxAuthentificationRequired;
        private Label label4;
        private CheckBox checkBoxRememberPassword;
        private ToolTip toolTip1;

        public FormProxy()
        {
            InitializeComponent();

            // fill fields
            textBoxLogin.Text = XProxy.Proxy.Login;
            checkBoxAuthentificationRequired.Checked = XProxy.Proxy.AuthentificationRequired;
            // The password is shown only if it was remembered; otherwise the box stays empty.
            if (XProxy.Proxy.RememberPassword)
            {
                textBoxPwd.Text = XProxy.Proxy.Password;
                checkBoxRememberPassword.Checked = true;
            }
            else
                checkBoxRememberPassword.Checked = false;
            textBoxDomain.Text = XProxy.Proxy.Domain;
            textBoxProxyUrl.Text = XProxy.Proxy.Address;
            textBoxPort.Text = XProxy.Proxy.Port;
            textBoxScriptAddress.Text = XProxy.Proxy.ScriptAddress;
            // A mode outside these four cases leaves the designer default, Auto, checked.
            switch (XProxy.Proxy.Mode)
            {
                case ProxyMode.NoProxy:
                    radioButtonNoProxy.Checked = true;
                    break;
                case ProxyMode.Auto:
                    radioButtonAuto.Checked = true;
                    break;
                case ProxyMode.Manual:
                    radioButtonManual.Checked = true;
                    break;
                case ProxyMode.Script:
                    radioButtonScript.Checked = true;
                    break;
            }
            // A mode equal to the designer default raises no change event, so the boxes are set
            // here as well.
            UpdateControls();
        }

        private void radioButtonCheckedChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        public static void ShowFormProxy(System.Windows.Forms.MethodInvoker runOnClose)
        {
            // A second call while the window is open does nothing: it neither focuses the window
            // nor replaces the first callback.
            if (_instance != null) return; // already shown
            _instance = new FormProxy();
            _instance._runOnClose = runOnClose;
            _instance.Show();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                // If building the proxy throws, XProxy.Proxy is left unchanged and the error goes
                // to the shared error manager.
                CreateProxyByControls();

                XProxy.Proxy = _proxy;
                ShowMessage("Settings saved. You can close this window.", System.Drawing.Color.Green);
            }
            catch (Exception ex)
            {
                XErrorManager.Instance.ShowError(ex);
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void checkBoxDoNotMask_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxDoNotMask.Checked)
                textBoxPwd.PasswordChar = (char)0;
            else
                textBoxPwd.PasswordChar = '*';
        }

        private void CreateProxyByControls()
        {
            ProxyMode mode = ProxyMode.Auto;
            // Auto is the fallback when none of the other three buttons is checked.
            if (radioButtonManual.Checked)
                mode = ProxyMode.Manual;
            else if (radioButtonScript.Checked)
                mode = ProxyMode.Script;
            else if (radioButtonNoProxy.Checked)
                mode = ProxyMode.NoProxy;
            // Every text box is passed whether or not it is enabled, so a disabled address or
            // password still reaches the new object.
            _proxy = new XProxy(
                mode,
                textBoxProxyUrl.Text,
                textBoxPort.Text,
                textBoxScriptAddress.Text,
                checkBoxAuthentificationRequired.Checked,
                textBoxLogin.Text,
                textBoxPwd.Text, textBoxDomain.Text,
                checkBoxRememberPassword.Checked);
        }

        private void buttonCheckSettings_Click(object sender, EventArgs e)
        {
            CreateProxyByControls();
            labelErrorMessage.Visible = false;
            // The flag and button state are set before the thread starts, so a second click cannot
            // start a parallel check.
            _connecting = true;
            UpdateButtons();
            pictureBoxPleaseWait.Visible = true;
            ShowMessage("Checking proxy settings...", System.Drawing.SystemColors.WindowText);
            _threadCheckSettings = new System.Threading.Thread(CheckSettings);
            // A background thread does not keep the process alive if the application exits during
            // a slow check.
            _threadCheckSettings.IsBackground = true;
            _threadCheckSettings.Start();
        }

        private void InvokeIfNotClosed(Delegate method, params object[] args)
        {
            if (!_closed)
            {
                try
                {
                    // Control.Invoke runs the delegate on the UI thread and waits for it.
                    // Exceptions are discarded, for example when the handle is destroyed between
                    // the _closed check and this call.
                    base.Invoke(method, args);
                }
                catch
                {
                }
            }
        }

        private void UpdateButtons()
        {
            if (_connecting)
            {
                buttonCheckSettings.Enabled = false;
                buttonSave.Enabled = false;
                buttonCheckSettings.Text = "Connecting...";
            }
            else
            {
                buttonCheckSettings.Enabled = true;
                buttonSave.Enabled = true;
                buttonCheckSettings.Text = "Check connection";
            }
        }

        private void timerShowPleaseWait_Tick(object sender, EventArgs e)
        {
            if (_connecting)
                pictureBoxPleaseWait.Visible = true;
        }

        /// <summary>
        /// Runs on the worker thread and must not touch controls. It fills success and
        /// _errorMessage, then hands them to the UI thread.
        /// </summary>
        private void CheckSettings()
        {
            bool success = false;
            try
            {
                // Sets the English culture on this worker thread.
                XCore.SetEnglishCulture();

                // Both the URL and the timeout come from application settings; the error text
                // comes back through the out parameter.
                if (_proxy != null)
                    success = _proxy.TryConnect(Properties.Settings.Default.UrlCheck,
                        Properties.Settings.Default.LoginTimeout,
                        out _errorMessage);
            }
            catch (Exception ex)
            {
                // An exception counts as failure, and its message becomes the text shown to the
                // user.
                _errorMessage = ex.Message;
            }
            InvokeIfNotClosed(new Action<bool>(CheckSettingsComplete), success);
        }

        private void CheckSettingsComplete(bool success)
        {
            // Checked again here because the form may begin closing while the call waits to be
            // marshalled.
            if (!_closed)
            {
                _connecting = false;
                UpdateButtons();
                pictureBoxPleaseWait.Visible = false;
                if (success)
                {
                    ShowMessage("Connection successful. Your settings has been saved.", System.Drawing.Color.Green);
                }
                else
                {
                    string message = "Connection failed. ";
                    // With no error text, a generic hint is shown; e.g. an error "Timeout" yields
                    // "Connection failed. Timeout".
                    if (_errorMessage != null)
                        message += _errorMessage;
                    else
                        message += "Check proxy settings and try again";
                    ShowMessage(message, System.Drawing.Color.Red);
                }
            }
        }

        private void ShowMessage(string msg, System.Drawing.Color color)
        {
            labelErrorMessage.Visible = true;
            labelErrorMessage.ForeColor = color;
            labelErrorMessage.Text = msg;
            // The label truncates long text with an ellipsis, so the tooltip holds the full
            // message.
            toolTip1.SetToolTip(labelErrorMessage, msg);
        }

        private void FormProxy_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Cleared before the callback runs, so the callback may open the window again.
            _instance = null;
            if (_runOnClose != null)
                _runOnClose.Invoke();
        }

        private void FormProxy_FormClosing(object sender, FormClosingEventArgs e)
        {
            _closed = true;
        }

        private void checkBoxAuthentificationRequired_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Address and port are enabled only in manual mode, and the script address only in script
        /// mode. All credential inputs follow the authentication checkbox in every mode.
        /// </summary>
        private void UpdateControls()
        {
            textBoxProxyUrl.Enabled = radioButtonManual.Checked;
            textBoxPort.Enabled = radioButtonManual.Checked;
            textBoxScriptAddress.Enabled = radioButtonScript.Checked;
            textBoxLogin.Enabled = checkBoxAuthentificationRequired.Checked;
            textBoxPwd.Enabled = checkBoxAuthentificationRequired.Checked;
            textBoxDomain.Enabled = checkBoxAuthentificationRequired.Checked;
            checkBoxDoNotMask.Enabled = checkBoxAuthentificationRequired.Checked;
            checkBoxRememberPassword.Enabled = checkBoxAuthentificationRequired.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            // components owns toolTip1, so disposing it releases the tooltip.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. All four mode radio buttons sit directly on the form, so checking one
        /// unchecks the others. The credential controls are grouped in a panel docked to the right.
        /// The "remember password" default of checked is overwritten by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormProxy));
            labelErrorMessage = new Label();
            checkBoxDoNotMask = new CheckBox();
            textBoxPwd = new TextBox();
            textBoxLogin = new TextBox();
            pictureBoxPleaseWait = new PictureBox();
            buttonSave = new Button();
            label2 = new Label();
            label3 = new Label();
            panelDelimiter = new Panel();
            panelButtons = new Panel();
            buttonCheckSettings = new Button();
            buttonClose = new Button();
            label1 = new Label();
            pictureBoxElveraIcon = new PictureBox();
            textBoxProxyUrl = new TextBox();
            labelAddress = new Label();
            labelPort = new Label();
            textBoxPort = new TextBox();
            textBoxDomain = new TextBox();
            label6 = new Label();
            radioButtonAuto = new RadioButton();
            radioButtonManual = new RadioButton();
            radioButtonScript = new RadioButton();
            textBoxScriptAddress = new TextBox();
            labelScriptAddress = new Label();
            radioButtonNoProxy = new RadioButton();
            panelFreeTrial = new Panel();
            label4 = new Label();
            checkBoxRememberPassword = new CheckBox();
            checkBoxAuthentificationRequired = new CheckBox();
            toolTip1 = new ToolTip(components);
            ((ISupportInitialize)pictureBoxPleaseWait).BeginInit();
            panelButtons.SuspendLayout();
            ((ISupportInitialize)pictureBoxElveraIcon).BeginInit();
            panelFreeTrial.SuspendLayout();
            SuspendLayout();
            // 
            // labelErrorMessage
            // 
            labelErrorMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelErrorMessage.AutoEllipsis = true;
            labelErrorMessage.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            labelErrorMessage.ForeColor = Color.Red;
            labelErrorMessage.Location = new Point(12, 15);
            labelErrorMessage.Name = "labelErrorMessage";
            labelErrorMessage.Size = new Size(464, 19);
            labelErrorMessage.TabIndex = 24;
            labelErrorMessage.Visible = false;
            // 
            // checkBoxDoNotMask
            // 
            checkBoxDoNotMask.AutoSize = true;
            checkBoxDoNotMask.Location = new Point(95, 189);
            checkBoxDoNotMask.Name = "checkBoxDoNotMask";
            checkBoxDoNotMask.Size = new Size(134, 17);
            checkBoxDoNotMask.TabIndex = 5;
            checkBoxDoNotMask.Text = "Do not mask password";
            checkBoxDoNotMask.UseVisualStyleBackColor = true;
            checkBoxDoNotMask.CheckedChanged += new EventHandler(checkBoxDoNotMask_CheckedChanged);
            // 
            // textBoxPwd
            // 
            textBoxPwd.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxPwd.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            textBoxPwd.Location = new Point(94, 163);
            textBoxPwd.Name = "textBoxPwd";
            textBoxPwd.PasswordChar = '*';
            textBoxPwd.Size = new Size(202, 22);
            textBoxPwd.TabIndex = 4;
            // 
            // textBoxLogin
            // 
            textBoxLogin.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxLogin.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            textBoxLogin.Location = new Point(94, 126);
            textBoxLogin.Name = "textBoxLogin";
            textBoxLogin.Size = new Size(202, 22);
            textBoxLogin.TabIndex = 3;
            // 
            // pictureBoxPleaseWait
            // 
            pictureBoxPleaseWait.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pictureBoxPleaseWait.Image = (Image)resources.GetObject("pictureBoxPleaseWait.Image");
            pictureBoxPleaseWait.Location = new Point(450, 11);
            pictureBoxPleaseWait.Name = "pictureBoxPleaseWait";
            pictureBoxPleaseWait.Size = new Size(26, 23);
            pictureBoxPleaseWait.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBoxPleaseWait.TabIndex = 4;
            pictureBoxPleaseWait.TabStop = false;
            pictureBoxPleaseWait.Visible = false;
            // 
            // buttonSave
            // 
            buttonSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonSave.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            buttonSave.Location = new Point(597, 11);
            buttonSave.Name = "buttonSave";
            buttonSave.Size = new Size(101, 23);
            buttonSave.TabIndex = 11;
            buttonSave.Text = "Save settings";
            buttonSave.UseVisualStyleBackColor = true;
            buttonSave.Click += new EventHandler(buttonSave_Click);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            label2.Location = new Point(16, 129);
            label2.Name = "label2";
            label2.Size = new Size(31, 14);
            label2.TabIndex = 22;
            label2.Text = "User";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            label3.Location = new Point(16, 166);
            label3.Name = "label3";
            label3.Size = new Size(58, 14);
            label3.TabIndex = 23;
            label3.Text = "Password";
            // 
            // panelDelimiter
            // 
            panelDelimiter.BackColor = SystemColors.ActiveBorder;
            panelDelimiter.Dock = DockStyle.Bottom;
            panelDelimiter.Location = new Point(0, 327);
            panelDelimiter.Name = "panelDelimiter";
            panelDelimiter.Size = new Size(779, 1);
            panelDelimiter.TabIndex = 21;
            // 
            // panelButtons
            // 
            panelButtons.BackColor = SystemColors.Control;
            panelButtons.Controls.Add(buttonCheckSettings);
            panelButtons.Controls.Add(pictureBoxPleaseWait);
            panelButtons.Controls.Add(buttonSave);
            panelButtons.Controls.Add(buttonClose);
            panelButtons.Controls.Add(labelErrorMessage);
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.ForeColor = SystemColors.WindowText;
            panelButtons.Location = new Point(0, 328);
            panelButtons.Name = "panelButtons";
            panelButtons.Size = new Size(779, 44);
            panelButtons.TabIndex = 20;
            // 
            // buttonCheckSettings
            // 
            buttonCheckSettings.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonCheckSettings.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            buttonCheckSettings.Location = new Point(482, 11);
            buttonCheckSettings.Name = "buttonCheckSettings";
            buttonCheckSettings.Size = new Size(109, 23);
            buttonCheckSettings.TabIndex = 10;
            buttonCheckSettings.Text = "Check connection";
            buttonCheckSettings.UseVisualStyleBackColor = true;
            buttonCheckSettings.Click += new EventHandler(buttonCheckSettings_Click);
            // 
            // buttonClose
            // 
            buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonClose.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            buttonClose.Location = new Point(704, 11);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(63, 23);
            buttonClose.TabIndex = 13;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += new EventHandler(buttonClose_Click);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Tahoma", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            label1.ForeColor = Color.MediumBlue;
            label1.Location = new Point(74, 26);
            label1.Name = "label1";
            label1.Size = new Size(125, 23);
            label1.TabIndex = 19;
            label1.Text = "Proxy settings";
            // 
            // pictureBoxElveraIcon
            // 
            pictureBoxElveraIcon.BackColor = SystemColors.ControlLightLight;
            pictureBoxElveraIcon.Image = (Image)resources.GetObject("pictureBoxElveraIcon.Image");
            pictureBoxElveraIcon.Location = new Point(27, 18);
            pictureBoxElveraIcon.Name = "pictureBoxElveraIcon";
            pictureBoxElveraIcon.Size = new Size(28, 54);
            pictureBoxElveraIcon.TabIndex = 16;
            pictureBoxElveraIcon.TabStop = false;
            // 
            // textBoxProxyUrl
            // 
            textBoxProxyUrl.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            textBoxProxyUrl.Location = new Point(156, 163);
            textBoxProxyUrl.Name = "textBoxProxyUrl";
            textBoxProxyUrl.Size = new Size(150, 22);
            textBoxProxyUrl.TabIndex = 8;
            // 
            // labelAddress
            // 
            labelAddress.AutoSize = true;
            labelAddress.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            labelAddress.Location = new Point(100, 166);
            labelAddress.Name = "labelAddress";
            labelAddress.Size = new Size(50, 14);
            labelAddress.TabIndex = 26;
            labelAddress.Text = "Address";
            // 
            // labelPort
            // 
            labelPort.AutoSize = true;
            labelPort.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            labelPort.Location = new Point(328, 166);
            labelPort.Name = "labelPort";
            labelPort.Size = new Size(30, 14);
            labelPort.TabIndex = 27;
            labelPort.Text = "Port";
            // 
            // textBoxPort
            // 
            textBoxPort.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            textBoxPort.Location = new Point(374, 163);
            textBoxPort.Name = "textBoxPort";
            textBoxPort.Size = new Size(69, 22);
            textBoxPort.TabIndex = 9;
            // 
            // textBoxDomain
            // 
            textBoxDomain.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxDomain.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            textBoxDomain.Location = new Point(94, 236);
            textBoxDomain.Name = "textBoxDomain";
            textBoxDomain.Size = new Size(202, 22);
            textBoxDomain.TabIndex = 6;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            label6.Location = new Point(16, 239);
            label6.Name = "label6";
            label6.Size = new Size(47, 14);
            label6.TabIndex = 30;
            label6.Text = "Domain";
            // 
            // radioButtonAuto
            // 
            radioButtonAuto.AutoSize = true;
            radioButtonAuto.Checked = true;
            radioButtonAuto.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            radioButtonAuto.Location = new Point(74, 100);
            radioButtonAuto.Name = "radioButtonAuto";
            radioButtonAuto.Size = new Size(170, 18);
            radioButtonAuto.TabIndex = 0;
            radioButtonAuto.TabStop = true;
            radioButtonAuto.Text = "Autodetect proxy settings";
            radioButtonAuto.UseVisualStyleBackColor = true;
            radioButtonAuto.CheckedChanged += new EventHandler(radioButtonCheckedChanged);
            // 
            // radioButtonManual
            // 
            radioButtonManual.AutoSize = true;
            radioButtonManual.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            radioButtonManual.Location = new Point(74, 136);
            radioButtonManual.Name = "radioButtonManual";
            radioButtonManual.Size = new Size(109, 18);
            radioButtonManual.TabIndex = 1;
            radioButtonManual.Text = "Manual settings";
            radioButtonManual.UseVisualStyleBackColor = true;
            radioButtonManual.CheckedChanged += new EventHandler(radioButtonCheckedChanged);
            // 
            // radioButtonScript
            // 
            radioButtonScript.AutoSize = true;
            radioButtonScript.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            radioButtonScript.Location = new Point(69, 209);
            radioButtonScript.Name = "radioButtonScript";
            radioButtonScript.Size = new Size(237, 18);
            radioButtonScript.TabIndex = 2;
            radioButtonScript.Text = "Use automatic proxy configuration URL";
            radioButtonScript.UseVisualStyleBackColor = true;
            radioButtonScript.CheckedChanged += new EventHandler(radioButtonCheckedChanged);
            // 
            // textBoxScriptAddress
            // 
            textBoxScriptAddress.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            textBoxScriptAddress.Location = new Point(156, 236);
            textBoxScriptAddress.Name = "textBoxScriptAddress";
            textBoxScriptAddress.Size = new Size(287, 22);
            textBoxScriptAddress.TabIndex = 7;
            // 
            // labelScriptAddress
            // 
            labelScriptAddress.AutoSize = true;
            labelScriptAddress.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            labelScriptAddress.Location = new Point(100, 239);
            labelScriptAddress.Name = "labelScriptAddress";
            labelScriptAddress.Size = new Size(50, 14);
            labelScriptAddress.TabIndex = 35;
            labelScriptAddress.Text = "Address";
            // 
            // radioButtonNoProxy
            // 
            radioButtonNoProxy.AutoSize = true;
            radioButtonNoProxy.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            radioButtonNoProxy.Location = new Point(74, 64);
            radioButtonNoProxy.Name = "radioButtonNoProxy";
            radioButtonNoProxy.Size = new Size(74, 18);
            radioButtonNoProxy.TabIndex = 36;
            radioButtonNoProxy.Text = "No proxy";
            radioButtonNoProxy.UseVisualStyleBackColor = true;
            radioButtonNoProxy.CheckedChanged += new EventHandler(radioButtonCheckedChanged);
            // 
            // panelFreeTrial
            // 
            panelFreeTrial.BackColor = Color.FromArgb(236, 244, 247);
            panelFreeTrial.Controls.Add(label4);
            panelFreeTrial.Controls.Add(checkBoxRememberPassword);
            panelFreeTrial.Controls.Add(checkBoxAuthentificationRequired);
            panelFreeTrial.Controls.Add(label2);
            panelFreeTrial.Controls.Add(textBoxLogin);
            panelFreeTrial.Controls.Add(label3);
            panelFreeTrial.Controls.Add(textBoxPwd);
            panelFreeTrial.Controls.Add(checkBoxDoNotMask);
            panelFreeTrial.Controls.Add(label6);
            panelFreeTrial.Controls.Add(textBoxDomain);
            panelFreeTrial.Dock = DockStyle.Right;
            panelFreeTrial.Location = new Point(471, 0);
            panelFreeTrial.Name = "panelFreeTrial";
            panelFreeTrial.Size = new Size(308, 327);
            panelFreeTrial.TabIndex = 37;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new Font("Tahoma", 9F, FontStyle.Italic, GraphicsUnit.Point, 204);
            label4.ForeColor = Color.Gray;
            label4.Location = new Point(91, 261);
            label4.Name = "label4";
            label4.Size = new Size(60, 14);
            label4.TabIndex = 32;
            label4.Text = "(optional)";
            // 
            // checkBoxRememberPassword
            // 
            checkBoxRememberPassword.AutoSize = true;
            checkBoxRememberPassword.Checked = true;
            checkBoxRememberPassword.CheckState = System.Windows.Forms.CheckState.Checked;
            checkBoxRememberPassword.Location = new Point(95, 209);
            checkBoxRememberPassword.Name = "checkBoxRememberPassword";
            checkBoxRememberPassword.Size = new Size(143, 17);
            checkBoxRememberPassword.TabIndex = 31;
            checkBoxRememberPassword.Text = "Remember my password";
            checkBoxRememberPassword.UseVisualStyleBackColor = true;
            // 
            // checkBoxAuthentificationRequired
            // 
            checkBoxAuthentificationRequired.AutoSize = true;
            checkBoxAuthentificationRequired.Location = new Point(19, 100);
            checkBoxAuthentificationRequired.Name = "checkBoxAuthentificationRequired";
            checkBoxAuthentificationRequired.Size = new Size(208, 17);
            checkBoxAuthentificationRequired.TabIndex = 0;
            checkBoxAuthentificationRequired.Text = "Proxy server requires authentification";
            checkBoxAuthentificationRequired.UseVisualStyleBackColor = true;
            checkBoxAuthentificationRequired.CheckedChanged += new EventHandler(checkBoxAuthentificationRequired_CheckedChanged);
            // 
            // FormProxy
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = SystemColors.ControlLightLight;
            ClientSize = new Size(779, 372);
            Controls.Add(panelFreeTrial);
            Controls.Add(radioButtonNoProxy);
            Controls.Add(labelScriptAddress);
            Controls.Add(textBoxScriptAddress);
            Controls.Add(radioButtonScript);
            Controls.Add(radioButtonManual);
            Controls.Add(radioButtonAuto);
            Controls.Add(textBoxPort);
            Controls.Add(labelPort);
            Controls.Add(textBoxProxyUrl);
            Controls.Add(labelAddress);
            Controls.Add(panelDelimiter);
            Controls.Add(panelButtons);
            Controls.Add(label1);
            Controls.Add(pictureBoxElveraIcon);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "FormProxy";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Elvera proxy settings";
            FormClosing += new FormClosingEventHandler(FormProxy_FormClosing);
            FormClosed += new FormClosedEventHandler(FormProxy_FormClosed);
            ((ISupportInitialize)pictureBoxPleaseWait).EndInit();
            panelButtons.ResumeLayout(false);
            ((ISupportInitialize)pictureBoxElveraIcon).EndInit();
            panelFreeTrial.ResumeLayout(false);
            panelFreeTrial.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
