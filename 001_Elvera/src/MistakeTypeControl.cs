/*
 * Keeps one row's caption in step with the XMistakeList it was given. The constructor fills the
 * label first and then subscribes to the list's PropertyChanged, and Dispose removes that handler
 * again. The label fills the whole row, so its click and hover events stand in for the row's. A
 * click raises Selected, and hovering swaps the background colour.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elvera
{
    /// <summary>
    /// One clickable row of MistakeTypesControl: shows the list's MistakeTypeAndCount, follows its
    /// changes and raises Selected when clicked.
    /// </summary>
    public class MistakeTypeControl : UserControl
    {
        private XMistakeList _mistakeList;
        private Label labelCaption;

        public MistakeTypeControl(XMistakeList mistakeList)
        {
            InitializeComponent();
            _mistakeList = mistakeList;
            // The caption is set before subscribing, so the row shows the current text even if the
            // list never reports a change.
            UpdateCaption();
            _mistakeList.PropertyChanged += MistakeList_PropertyChanged;
        }

        public XMistakeList MistakeList
        {
            get { return _mistakeList; }
        }

        public event EventHandler Selected;

        /// <summary>
        /// The list raises its change on the checker's thread (inside its lock), so the caption is
        /// updated through BeginInvoke once a handle exists.
        /// </summary>
        private void MistakeList_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(UpdateCaption));
            else
                UpdateCaption();
        }

        private void UpdateCaption()
        {
            // The text is read from the list again on every call; the row keeps no copy of it.
            labelCaption.Text = _mistakeList.MistakeTypeAndCount;
        }

        private void Row_Click(object sender, EventArgs e)
        {
            // The sender is this row, whose MistakeList property tells the handler which list was
            // clicked.
            if (Selected != null)
                Selected(this, EventArgs.Empty);
        }

        private void Row_MouseEnter(object sender, EventArgs e)
        {
            // This is the hover colour; MouseLeave restores ControlLightLight, the same background
            // InitializeComponent sets.
            BackColor = SystemColors.GradientInactiveCaption;
        }

        private void Row_MouseLeave(object sender, EventArgs e)
        {
            BackColor = SystemColors.ControlLightLight;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _mistakeList.PropertyChanged -= MistakeList_PropertyChanged;
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelCaption
            // 
            this.labelCaption.AutoEllipsis = true;
            this.labelCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelCaption.ForeColor = System.Drawing.Color.Navy;
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.labelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelCaption.Click += new System.EventHandler(this.Row_Click);
            this.labelCaption.MouseEnter += new System.EventHandler(this.Row_MouseEnter);
            this.labelCaption.MouseLeave += new System.EventHandler(this.Row_MouseLeave);
            // 
            // MistakeTypeControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.labelCaption);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Name = "MistakeTypeControl";
            this.Size = new System.Drawing.Size(234, 22);
            this.ResumeLayout(false);
        }
    }
}
