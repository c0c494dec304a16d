/*
 * Collects a name, e-mail and password for a new account in a modal form, and ShowForm returns
 * only after it closes. The form closes only when TryRegister returns Ok. Any other result stays
 * on screen as text from FormLogin.GetErrorText.
 */
using System;
using System.Windows.Forms;

namespace Elvera
{
    /// <summary>
    /// Creates an account through XCore.TryRegister, which on success also saves the login and
    /// opens the subscription page.
    /// </summary>
    public class FormRegister : Form
    {
        private Label labelName;
        private TextBox textBoxName;
        private Label labelEmail;
        private TextBox textBoxEmail;
        private Label labelPassword;
        private TextBox textBoxPassword;
        private Label labelError;
        private Button buttonRegister;
        private Button buttonCancel;

        public FormRegister()
        {
            InitializeComponent();
        }

        public static void ShowForm()
        {
            using (FormRegister form = new FormRegister())
            {
                form.ShowDialog();
            }
        }

        private void ShowError(string text)
        {
            labelError.Text = text;
            labelError.Visible = true;
        }

        private void buttonRegister_Click(object sender, EventArgs e)
        {
            string email = textBoxEmail.Text.Trim();
            // Name and e-mail are checked after trimming and the password as typed; any empty
            // field stops here without contacting the server.
            if (textBoxName.Text.Trim().Length == 0 || email.Length == 0 || textBoxPassword.Text.Length == 0)
            {
                ShowError("Please fill in your name, e-mail and password.");
                return;
            }

            string msg;
            Cursor = Cursors.WaitCursor;
            // The password is passed as typed, whereas buttonLogin_Click in FormLogin sends
            // XCore.GetMd5 of it.
            LoginResult lr = XCore.TryRegister(email, textBoxName.Text.Trim(), textBoxPassword.Text, out msg);
            // The cursor is reset before the result is checked, so both outcomes leave the default
            // cursor.
            Cursor = Cursors.Default;
            if (lr == LoginResult.Ok)
                Close();
            else
                ShowError(FormLogin.GetErrorText(lr, msg));
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelEmail = new System.Windows.Forms.Label();
            this.textBoxEmail = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelError = new System.Windows.Forms.Label();
            this.buttonRegister = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(20, 23);
            this.labelName.Name = "labelName";
            this.labelName.TabIndex = 0;
            this.labelName.Text = "Name:";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(100, 20);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(220, 22);
            this.textBoxName.TabIndex = 1;
            // 
            // labelEmail
            // 
            this.labelEmail.AutoSize = true;
            this.labelEmail.Location = new System.Drawing.Point(20, 55);
            this.labelEmail.Name = "labelEmail";
            this.labelEmail.TabIndex = 2;
            this.labelEmail.Text = "E-mail:";
            // 
            // textBoxEmail
            // 
            this.textBoxEmail.Location = new System.Drawing.Point(100, 52);
            this.textBoxEmail.Name = "textBoxEmail";
            this.textBoxEmail.Size = new System.Drawing.Size(220, 22);
            this.textBoxEmail.TabIndex = 3;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(20, 87);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.TabIndex = 4;
            this.labelPassword.Text = "Password:";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(100, 84);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(220, 22);
            this.textBoxPassword.TabIndex = 5;
            // 
            // labelError
            // 
            this.labelError.ForeColor = System.Drawing.Color.Red;
            this.labelError.Location = new System.Drawing.Point(20, 114);
            this.labelError.Name = "labelError";
            this.labelError.Size = new System.Drawing.Size(300, 32);
            this.labelError.TabIndex = 6;
            this.labelError.Visible = false;
            // 
            // buttonRegister
            // 
            this.buttonRegister.Location = new System.Drawing.Point(164, 152);
            this.buttonRegister.Name = "buttonRegister";
            this.buttonRegister.Size = new System.Drawing.Size(75, 23);
            this.buttonRegister.TabIndex = 7;
            this.buttonRegister.Text = "Register";
            this.buttonRegister.UseVisualStyleBackColor = true;
            this.buttonRegister.Click += new System.EventHandler(this.buttonRegister_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(245, 152);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FormRegister
            // 
            this.AcceptButton = this.buttonRegister;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(340, 190);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelEmail);
            this.Controls.Add(this.textBoxEmail);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.labelError);
            this.Controls.Add(this.buttonRegister);
            this.Controls.Add(this.buttonCancel);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRegister";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Elvera - Register";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
