/*
 * Shows two mistake counts, one for Elvera and one for Word, each as a label and a bar whose
 * length is scaled to the counts, read from an XMistakeStatisticsCounterPair. Assigning the pair
 * subscribes to its MistakesCountChanged event and redraws at once. Redraws also run on resize and
 * when TotalMistakesCount switches between total and current counts. Disposing the control sets
 * the pair to null, which removes the event subscription.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elvera.UI
{
    public class UserControlMistakeCounterPair : UserControl
    {
        XMistakeStatisticsCounterPair _mistakesCounterPair;

        private IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private Label labelWordMistakesCount;
        private Label labelElveraMistakesCount;
        private Panel panelElveraMistakesCount;
        private Panel panelWordMistakesCount;

        public XMistakeStatisticsCounterPair MistakesCounterPair
        {
            get
            {
                return _mistakesCounterPair;
            }
            set
            {
                // Unsubscribing the previous pair first stops a replaced pair from still redrawing
                // this control.
                if (_mistakesCounterPair != null)
                {
                    _mistakesCounterPair.MistakesCountChanged -= _mistakesCounterPair_MistakesCountChanged;
                    _mistakesCounterPair = null;
                }

                _mistakesCounterPair = value;

                if (_mistakesCounterPair != null)
                {
                    UpdateMistakesCount();

                    _mistakesCounterPair.MistakesCountChanged += _mistakesCounterPair_MistakesCountChanged;
                }
            }
        }

        /// <summary>
        /// With no pair assigned, both counts stay 0, so both labels read 0 and both bars are
        /// hidden.
        /// </summary>
        void UpdateMistakesCount()
        {
            int countElvera = 0;
            int countWord = 0;

            if (_mistakesCounterPair != null)
            {
                if (_totalMistakesCount)
                {
                    countElvera = _mistakesCounterPair.ElveraMistakeStatisticsCounter.TotalMistakesFound;
                    countWord = _mistakesCounterPair.WordMistakeStatisticsCounter.TotalMistakesFound;
                }
                else
                {
                    countElvera = _mistakesCounterPair.ElveraMistakeStatisticsCounter.MistakesFound;
                    countWord = _mistakesCounterPair.WordMistakeStatisticsCounter.MistakesFound;
                }
            }

            // Counts of 10000 or more are shown as "9999+" so the auto-sized label stays narrow.
            if (countElvera < 10000)
            {
                labelElveraMistakesCount.Text = countElvera.ToString();
            }
            else
            {
                labelElveraMistakesCount.Text = "9999+";
            }

            if (countWord < 10000)
            {
                labelWordMistakesCount.Text = countWord.ToString();
            }
            else
            {
                labelWordMistakesCount.Text = "9999+";
            }

            panelElveraMistakesCount.Visible = countElvera > 0;
            panelWordMistakesCount.Visible = countWord > 0;

            // The larger count's bar fills its cell and the other bar is sized relative to it. On
            // a tie, including both zero, the Word bar is the one that fills.
            if (countElvera > countWord)
            {
                panelElveraMistakesCount.Dock = DockStyle.Fill;
                panelWordMistakesCount.Dock = DockStyle.None;

                if (countElvera > 0 && countWord > 0)
                {
                    // Multiplying before dividing keeps integer precision: a filled width of 120,
                    // Elvera 200 and Word 50 give 120 * 50 / 200 = 30 pixels. A tiny nonzero ratio
                    // is raised to 1 pixel so the bar stays visible.
                    int width = panelElveraMistakesCount.Width * countWord / countElvera;
                    if (width < 1) width = 1;
                    panelWordMistakesCount.Width = width;
                }
            }
            else
            {
                panelElveraMistakesCount.Dock = DockStyle.None;
                panelWordMistakesCount.Dock = DockStyle.Fill;

                if (countElvera > 0 && countWord > 0)
                {
                    int width = panelWordMistakesCount.Width * countElvera / countWord;
                    if (width < 1) width = 1;
                    panelElveraMistakesCount.Width = width;
                }
            }
        }

        void _mistakesCounterPair_MistakesCountChanged(object sender, EventArgs e)
        {
            UpdateMistakesCount();
        }

        /// <summary>
        /// Chooses TotalMistakesFound when true and MistakesFound when false. Setting it redraws
        /// immediately.
        /// </summary>
        bool _totalMistakesCount = false;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool TotalMistakesCount
        {
            get
            {
                return _totalMistakesCount;
            }
            set
            {
                _totalMistakesCount = value;
                UpdateMistakesCount();
            }
        }

        public UserControlMistakeCounterPair()
        {
            InitializeComponent();
        }

        public Color IndicatorColor
        {
            get; set;
        }

        /// <summary>
        /// The filled bar's width depends on the control's size, so the scaled bar has to be
        /// recomputed after each resize.
        /// </summary>
        private void UserControlMistakeCounterPair_Resize(object sender, EventArgs e)
        {
            UpdateMistakesCount();
        }

        /// <summary>
        /// IndicatorColor is copied to the bars only here, so changing it after Load leaves the
        /// bars' color unchanged.
        /// </summary>
        private void UserControlMistakeCounterPair_Load(object sender, EventArgs e)
        {
            panelElveraMistakesCount.BackColor = IndicatorColor;
            panelWordMistakesCount.BackColor = IndicatorColor;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Going through the property setter unsubscribes from the pair's event.
            if (disposing)
                MistakesCounterPair = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Row 0 holds the Word label and bar, and row 1 holds the Elvera label and bar. Column 0
        /// sizes to the labels and column 1 takes the remaining width. The bars are capped at 7
        /// pixels high.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.labelElveraMistakesCount = new Label();
            this.labelWordMistakesCount = new Label();
            this.panelWordMistakesCount = new Panel();
            this.panelElveraMistakesCount = new Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panelElveraMistakesCount, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelElveraMistakesCount, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelWordMistakesCount, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelWordMistakesCount, 1, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new Size(150, 48);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // labelElveraMistakesCount
            // 
            this.labelElveraMistakesCount.AutoSize = true;
            this.labelElveraMistakesCount.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.labelElveraMistakesCount.Location = new Point(3, 24);
            this.labelElveraMistakesCount.Name = "labelElveraMistakesCount";
            this.labelElveraMistakesCount.Size = new Size(15, 14);
            this.labelElveraMistakesCount.TabIndex = 12;
            this.labelElveraMistakesCount.Text = "0";
            // 
            // labelWordMistakesCount
            // 
            this.labelWordMistakesCount.AutoSize = true;
            this.labelWordMistakesCount.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.labelWordMistakesCount.Location = new Point(3, 0);
            this.labelWordMistakesCount.Name = "labelWordMistakesCount";
            this.labelWordMistakesCount.Size = new Size(15, 14);
            this.labelWordMistakesCount.TabIndex = 11;
            this.labelWordMistakesCount.Text = "0";
            // 
            // panelWordMistakesCount
            // 
            this.panelWordMistakesCount.BackColor = Color.MediumTurquoise;
            this.panelWordMistakesCount.Dock = DockStyle.Fill;
            this.panelWordMistakesCount.Location = new Point(24, 5);
            this.panelWordMistakesCount.Margin = new Padding(3, 5, 3, 3);
            this.panelWordMistakesCount.MaximumSize = new Size(5000, 7);
            this.panelWordMistakesCount.Name = "panelWordMistakesCount";
            this.panelWordMistakesCount.Size = new Size(123, 7);
            this.panelWordMistakesCount.TabIndex = 13;
            // 
            // panelElveraMistakesCount
            // 
            this.panelElveraMistakesCount.BackColor = Color.MediumTurquoise;
            this.panelElveraMistakesCount.Dock = DockStyle.Fill;
            this.panelElveraMistakesCount.Location = new Point(24, 29);
            this.panelElveraMistakesCount.Margin = new Padding(3, 5, 3, 3);
            this.panelElveraMistakesCount.MaximumSize = new Size(5000, 7);
            this.panelElveraMistakesCount.Name = "panelElveraMistakesCount";
            this.panelElveraMistakesCount.Size = new Size(123, 7);
            this.panelElveraMistakesCount.TabIndex = 14;
            // 
            // UserControlMistakeCounterPair
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UserControlMistakeCounterPair";
            this.Size = new Size(150, 48);
            this.Load += new EventHandler(this.UserControlMistakeCounterPair_Load);
            this.Resize += new EventHandler(this.UserControlMistakeCounterPair_Resize);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
