/*
 * Shows a welcome window at most once. ShowIfNeeded checks a user setting and clears it before
 * opening the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Elvera;

namespace CalnoRix
{
    /// <summary>
    /// Welcome window shown before the first check. It appears once: showing it clears
    /// UserSettings.ShowStartWindow.
    /// </summary>
    class FormFirstStart : Form
    {
        private Label labelWelcome;
        private Button buttonOk;

        public FormFirstStart()
        {
            InitializeComponent();
        }

        public static void ShowIfNeeded()
        {
            if (UserSettings.Instance.ShowStartWindow)
            {
                // The flag is cleared before the window opens, so the window is not shown again
                // even if the user closes it some other way than OK.
                UserSettings.Instance.ShowStartWindow = false;
                // The window is shown non-modally, so the call returns at once.
                new FormFirstStart().Show();
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.labelWelcome = new Label();
            this.buttonOk = new Button();
            this.SuspendLayout();
            // 
            // labelWelcome
            // 
            this.labelWelcome.Location = new Point(12, 12);
            this.labelWelcome.Name = "labelWelcome";
            this.labelWelcome.Size = new Size(336, 80);
            this.labelWelcome.Text = "Welcome to Elvera!\n\nThe check pane lists grammar, spelling and word choice findings while you write. " +
                "Click an underlined word with the right mouse button to correct it.";
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(273, 100);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // FormFirstStart
            // 
            this.AcceptButton = this.buttonOk;
            this.ClientSize = new Size(360, 135);
            this.Controls.Add(this.labelWelcome);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFirstStart";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Elvera";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
