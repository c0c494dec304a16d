/*
 * Runs the login step: Login either finishes silently with the saved e-mail and password hash, or
 * opens this form non-modally and returns at once. The caller's two callbacks are stored on the
 * form and run from FormClosed, so they fire whether the user logs in, cancels or closes the
 * window. _loggedIn is set only by a successful button click and decides whether the success
 * callback runs first. FormRegister reuses GetErrorText for its own messages.
 */
using System;
using System.Windows.Forms;

using Elvera.Properties;

namespace Elvera
{
    /// <summary>
    /// Logs in with e-mail and password (sent as XCore.GetMd5 of the password). runOnClose runs
    /// once whenever the login step ends, after runOnSuccessfulLogin when the login succeeded.
    /// </summary>
    public class FormLogin : Form
    {
        /// <summary>
        /// Callbacks handed over by Login; either may be null, and FormLogin_FormClosed simply
        /// skips a null one.
        /// </summary>
        private MethodInvoker _runOnSuccessfulLogin;
        private MethodInvoker _runOnClose;
        /// <summary>
        /// Set only after TryLogin returns Ok in buttonLogin_Click, so Cancel, Escape and the close
        /// box leave it false and only runOnClose runs.
        /// </summary>
        private bool _loggedIn;

        private Label labelEmail;
        private TextBox textBoxEmail;
        private Label labelPassword;
        private TextBox textBoxPassword;
        private CheckBox checkBoxRememberPassword;
        private Label labelError;
        private Button buttonLogin;
        private Button buttonCancel;

        public FormLogin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// newLogin true asks for an account from scratch. False first tries the saved login with
        /// the saved password hash without showing anything, and shows the form (with the saved
        /// e-mail) only when that is missing or fails.
        /// </summary>
        public static void Login(bool newLogin, MethodInvoker runOnSuccessfulLogin, MethodInvoker runOnClose)
        {
            string login = Settings.Default.Login;
            string error = null;
            // The silent attempt needs both a saved e-mail and a saved hash; with either missing,
            // or newLogin true, the form opens with no error text.
            if (!newLogin && !string.IsNullOrEmpty(login) && !string.IsNullOrEmpty(XCore.SavedPasswordHash))
            {
                try
                {
                    string msg;
                    LoginResult lr = XCore.TryLogin(login, XCore.SavedPasswordHash, out msg);
                    if (lr == LoginResult.Ok)
                    {
                        // Success without any form: both callbacks run here in the same order
                        // FormLogin_FormClosed uses, and the return skips creating the form.
                        if (runOnSuccessfulLogin != null)
                            runOnSuccessfulLogin();
                        if (runOnClose != null)
                            runOnClose();
                        return;
                    }
                    // A refused login or a thrown exception does not end the step; its message is
                    // kept and shown in the form so the user can correct the details.
                    error = GetErrorText(lr, msg);
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }
            }

            FormLogin form = new FormLogin();
            form._runOnSuccessfulLogin = runOnSuccessfulLogin;
            form._runOnClose = runOnClose;
            // A new login starts with an empty e-mail box; otherwise the saved e-mail is
            // prefilled, even when the silent attempt just failed with it.
            if (!newLogin)
                form.textBoxEmail.Text = login;
            if (error != null)
                form.ShowError(error);
            // Show, not ShowDialog: Login returns before the user answers, so callers must
            // continue inside the callbacks, not after this call.
            form.Show();
        }

        /// <summary>
        /// The text shown to the user for a failed login or registration.
        /// </summary>
        internal static string GetErrorText(LoginResult result, string errorMessage)
        {
            // UserNotFound and WrongLogin share one message, and every unlisted result falls to
            // the default text. For example, NoInternet with msg "Timed out." gives "Can't connect
            // to the Elvera server. Timed out."
            switch (result)
            {
                case LoginResult.UserNotFound:
                case LoginResult.WrongLogin:
                    return "No account was found for this e-mail.";
                case LoginResult.WrongPassword:
                    return "The password is wrong.";
                case LoginResult.EmailIsUsed:
                    return "An account with this e-mail already exists.";
                case LoginResult.InstitutionalLicenseNotFound:
                    return "The institutional license was not found.";
                case LoginResult.LimitsOver:
                    return "You have reached the limit of checks of the free version.";
                case LoginResult.NoInternet:
                    return "Can't connect to the Elvera server. " + errorMessage;
                default:
                    return "The server refused the request (" + result + "). " + errorMessage;
            }
        }

        private void ShowError(string text)
        {
            labelError.Text = text;
            labelError.Visible = true;
        }

        private void buttonLogin_Click(object sender, EventArgs e)
        {
            string email = textBoxEmail.Text.Trim();
            // Only the e-mail is trimmed, so spaces in the password count as typed; an empty field
            // stops here without contacting the server.
            if (email.Length == 0 || textBoxPassword.Text.Length == 0)
            {
                ShowError("Please enter your e-mail and password.");
                return;
            }

            // Only this hash is sent and, when remembered, stored; Login later replays the same
            // value from XCore.SavedPasswordHash.
            string hash = XCore.GetMd5(textBoxPassword.Text);
            string msg;
            LoginResult lr;
            Cursor = Cursors.WaitCursor;
            try
            {
                lr = XCore.TryLogin(email, hash, out msg);
            }
            catch (Exception ex)
            {
                // The exception is reported through XErrorManager and the form stays open for
                // another try; the finally block still restores the cursor.
                XErrorManager.Instance.ShowError(ex);
                return;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            if (lr == LoginResult.Ok)
            {
                // An unticked box clears a previously saved hash.
                XCore.SavedPasswordHash = checkBoxRememberPassword.Checked ? hash : null;
                // Set before Close because FormClosed is raised during Close and must already see
                // the success.
                _loggedIn = true;
                Close();
            }
            else
            {
                ShowError(GetErrorText(lr, msg));
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FormLogin_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The success callback runs before runOnClose, matching the silent path in Login.
            if (_loggedIn && _runOnSuccessfulLogin != null)
                _runOnSuccessfulLogin();
            if (_runOnClose != null)
                _runOnClose();
        }

        private void InitializeComponent()
        {
            this.labelEmail = new System.Windows.Forms.Label();
            this.textBoxEmail = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.checkBoxRememberPassword = new System.Windows.Forms.CheckBox();
            this.labelError = new System.Windows.Forms.Label();
            this.buttonLogin = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelEmail
            // 
            this.labelEmail.AutoSize = true;
            this.labelEmail.Location = new System.Drawing.Point(20, 23);
            this.labelEmail.Name = "labelEmail";
            this.labelEmail.TabIndex = 0;
            this.labelEmail.Text = "E-mail:";
            // 
            // textBoxEmail
            // 
            this.textBoxEmail.Location = new System.Drawing.Point(100, 20);
            this.textBoxEmail.Name = "textBoxEmail";
            this.textBoxEmail.Size = new System.Drawing.Size(220, 22);
            this.textBoxEmail.TabIndex = 1;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(20, 55);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.TabIndex = 2;
            this.labelPassword.Text = "Password:";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(100, 52);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(220, 22);
            this.textBoxPassword.TabIndex = 3;
            // 
            // checkBoxRememberPassword
            // 
            this.checkBoxRememberPassword.AutoSize = true;
            this.checkBoxRememberPassword.Checked = true;
            this.checkBoxRememberPassword.Location = new System.Drawing.Point(100, 82);
            this.checkBoxRememberPassword.Name = "checkBoxRememberPassword";
            this.checkBoxRememberPassword.TabIndex = 4;
            this.checkBoxRememberPassword.Text = "Remember my password";
            this.checkBoxRememberPassword.UseVisualStyleBackColor = true;
            // 
            // labelError
            // 
            this.labelError.ForeColor = System.Drawing.Color.Red;
            this.labelError.Location = new System.Drawing.Point(20, 108);
            this.labelError.Name = "labelError";
            this.labelError.Size = new System.Drawing.Size(300, 32);
            this.labelError.TabIndex = 5;
            this.labelError.Visible = false;
            // 
            // buttonLogin
            // 
            this.buttonLogin.Location = new System.Drawing.Point(164, 146);
            this.buttonLogin.Name = "buttonLogin";
            this.buttonLogin.Size = new System.Drawing.Size(75, 23);
            this.buttonLogin.TabIndex = 6;
            this.buttonLogin.Text = "Log in";
            this.buttonLogin.UseVisualStyleBackColor = true;
            this.buttonLogin.Click += new System.EventHandler(this.buttonLogin_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(245, 146);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FormLogin
            // 
            this.AcceptButton = this.buttonLogin;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(340, 184);
            this.Controls.Add(this.labelEmail);
            this.Controls.Add(this.textBoxEmail);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.checkBoxRememberPassword);
            this.Controls.Add(this.labelError);
            this.Controls.Add(this.buttonLogin);
            this.Controls.Add(this.buttonCancel);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLogin";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Elvera - Log in";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormLogin_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
