using System;
using System.Drawing;
using System.Windows.Forms;

using Elvera;

namespace CalnoRix
{
    /// <summary>
    /// Floating window for the check pane, used when the host gives no task pane factory. Its
    /// position and size are kept in the settings. Closing the window hides the check pane and
    /// hands it back, so the control outlives the window.
    /// </summary>
    class FormElveraPane : Form
    {
        private SpellcheckControl _spellcheckControl;

        public FormElveraPane()
        {
            InitializeComponent();
        }

        public void ShowSpellcheckControl(SpellcheckControl spellcheckControl)
        {
            if (_spellcheckControl != spellcheckControl)
            {
                _spellcheckControl = spellcheckControl;
                Controls.Add(_spellcheckControl);
            }
            _spellcheckControl.Visible = true;
        }

        private void FormElveraPane_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (WindowState == FormWindowState.Normal)
            {
                Properties.Settings.Default.FormElveraPaneLeft = Left;
                Properties.Settings.Default.FormElveraPaneTop = Top;
                Properties.Settings.Default.FormElveraPaneWidth = Width;
                Properties.Settings.Default.FormElveraPaneHeight = Height;
                Properties.Settings.Default.Save();
            }
            // Hiding the control tells its owner the pane is gone; removing it keeps the control
            // from being disposed with the window.
            if (_spellcheckControl != null)
            {
                _spellcheckControl.Visible = false;
                Controls.Remove(_spellcheckControl);
                _spellcheckControl = null;
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FormElveraPane
            // 
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "FormElveraPane";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Elvera";
            this.TopMost = true;
            this.Size = new Size(Properties.Settings.Default.FormElveraPaneWidth, Properties.Settings.Default.FormElveraPaneHeight);
            // -1 means never placed: the window starts at the right edge of the screen.
            Rectangle screen = Screen.PrimaryScreen.WorkingArea;
            this.Location = new Point(
                Properties.Settings.Default.FormElveraPaneLeft >= 0 ? Properties.Settings.Default.FormElveraPaneLeft : screen.Right - this.Width,
                Properties.Settings.Default.FormElveraPaneTop >= 0 ? Properties.Settings.Default.FormElveraPaneTop : screen.Top);
            this.FormClosing += new FormClosingEventHandler(this.FormElveraPane_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
