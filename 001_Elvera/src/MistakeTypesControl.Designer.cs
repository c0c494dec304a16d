using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elvera
{
    public class MistakeTypesControl : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private Label labelNoMistakes;
        private XMistakeTypesList _mistakeTypesList;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelNoMistakes = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelNoMistakes
            // 
            this.labelNoMistakes.AutoEllipsis = true;
            this.labelNoMistakes.AutoSize = true;
            this.labelNoMistakes.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelNoMistakes.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelNoMistakes.Location = new System.Drawing.Point(0, 0);
            this.labelNoMistakes.Name = "labelNoMistakes";
            this.labelNoMistakes.Size = new System.Drawing.Size(68, 14);
            this.labelNoMistakes.TabIndex = 0;
            this.labelNoMistakes.Text = "Checking...";
            // 
            // MistakeTypesControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.labelNoMistakes);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "MistakeTypesControl";
            this.Size = new System.Drawing.Size(234, 375);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public XMistakeTypesList MistakeTypesList
        {
            get { return _mistakeTypesList;  }
            set { _mistakeTypesList = value; UpdateList(); }
        }

        public MistakeTypesControl()
        {
            InitializeComponent();
        }

        public void UpdateList()
        {
            SuspendLayout();

            // The rows are disposed, so that they stop following their lists; the label is kept.
            for (int i = Controls.Count - 1; i >= 0; i--)
                if (Controls[i] != labelNoMistakes)
                    Controls[i].Dispose();
            Controls.Clear();

            if (_mistakeTypesList != null)
            {
                foreach (XMistakeList l in _mistakeTypesList.EnumerateMistakeLists())
                {
                    MistakeTypeControl mlc = new MistakeTypeControl(l);
                    mlc.Selected += mlc_Selected;

                    Controls.Add(mlc);
                    Controls.SetChildIndex(mlc, 0);

                    mlc.Dock = DockStyle.Top;
                }

                if (Controls.Count == 0)
                {
                    labelNoMistakes.Text = "No mistakes";
                    Controls.Add(labelNoMistakes);
                }
            }

            ResumeLayout();
        }

        void mlc_Selected(object sender, EventArgs e)
        {
            if (MistakeListSelected != null)
            { MistakeListSelected(this,  new EventArgs<XMistakeList>(((MistakeTypeControl)sender).MistakeList)); }
        }

        public event EventHandler<EventArgs<XMistakeList>> MistakeListSelected;
   }
}
