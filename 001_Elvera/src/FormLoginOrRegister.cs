/*
 * Offers a modal choice between logging in and registering. ShowForm blocks until the form closes,
 * then returns the choice that a click handler stored in _result.
 */
using System;
using System.Windows.Forms;

namespace Elvera
{
    /// <summary>
    /// Asked when no login is saved: log in with an existing account, or register a new one.
    /// Closing the form any other way answers Cancel.
    /// </summary>
    public class FormLoginOrRegister : Form
    {
        /// <summary>
        /// Starts as Cancel, so the Cancel button, Escape and the close box all answer Cancel
        /// without assigning it.
        /// </summary>
        private LoginOrRegisterResult _result = LoginOrRegisterResult.Cancel;

        private BigButton bigButtonLogin;
        private BigButton bigButtonRegister;
        private Button buttonCancel;

        public FormLoginOrRegister()
        {
            InitializeComponent();
        }

        public static LoginOrRegisterResult ShowForm()
        {
            using (FormLoginOrRegister form = new FormLoginOrRegister())
            {
                form.ShowDialog();
                // Read after ShowDialog returns and before the using block disposes the form.
                return form._result;
            }
        }

        private void bigButtonLogin_ButtonClick(object sender, EventArgs e)
        {
            _result = LoginOrRegisterResult.Login;
            Close();
        }

        private void bigButtonRegister_ButtonClick(object sender, EventArgs e)
        {
            _result = LoginOrRegisterResult.Register;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.bigButtonLogin = new Elvera.BigButton();
            this.bigButtonRegister = new Elvera.BigButton();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // bigButtonLogin
            // 
            this.bigButtonLogin.CommentText = "Log in with e-mail and password";
            this.bigButtonLogin.HeaderText = "I'm already a Elvera member";
            this.bigButtonLogin.Location = new System.Drawing.Point(20, 16);
            this.bigButtonLogin.Name = "bigButtonLogin";
            this.bigButtonLogin.Size = new System.Drawing.Size(331, 61);
            this.bigButtonLogin.TabIndex = 0;
            this.bigButtonLogin.ButtonClick += new System.EventHandler(this.bigButtonLogin_ButtonClick);
            // 
            // bigButtonRegister
            // 
            this.bigButtonRegister.CommentText = "Create an account with your e-mail";
            this.bigButtonRegister.HeaderText = "I'm new to Elvera";
            this.bigButtonRegister.Location = new System.Drawing.Point(20, 83);
            this.bigButtonRegister.Name = "bigButtonRegister";
            this.bigButtonRegister.Size = new System.Drawing.Size(331, 61);
            this.bigButtonRegister.TabIndex = 1;
            this.bigButtonRegister.ButtonClick += new System.EventHandler(this.bigButtonRegister_ButtonClick);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(296, 160);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FormLoginOrRegister
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(384, 196);
            this.Controls.Add(this.bigButtonLogin);
            this.Controls.Add(this.bigButtonRegister);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLoginOrRegister";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Elvera";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
