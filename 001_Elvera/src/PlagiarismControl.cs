/*
 * Runs one check at a time and shows only the answer to the newest one. Several fields hold the
 * state. _plagiarisms is the newest check's list, and its identity is how stale answers are
 * recognised. _current is the selected node. _checking disables the button and hides the list.
 * _updating stops the list box's handler from reacting to changes made by code. Display rebuilds
 * the whole view from these fields and re-marks the document through ShowPlagiarism.
 * UpdateSelection only syncs the list box selection and the Previous/Next buttons to _current.
 * Every step to a new match calls Highlight.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Elvera
{
    /// <summary>
    /// The plagiarism tab. "Check for plagiarism" posts an XPlagiarismCommand whose list the
    /// command's runner fills with the matches before calling back with the percentage (a negative
    /// percentage means the check failed or was cancelled). The matches are then listed, marked
    /// through ShowPlagiarism and stepped through with Previous/Next, each step posting an
    /// XHighlightPlagiarismCommand.
    /// </summary>
    public class PlagiarismControl : UserControl
    {
        /// <summary>
        /// When the check ends, this message is shown instead of any results if XCore.TrialMode is
        /// LimitsOver, even when matches were returned.
        /// </summary>
        private const string LimitsMessage = "You have reached the limit of plagiarism checks of the free version. Upgrade to Premium to check without limits.";

        /// <summary>
        /// Null after a failure or when the limit is reached.
        /// </summary>
        private LinkedList<XPlagiarism> _plagiarisms;
        private LinkedListNode<XPlagiarism> _current;
        private bool _checking;
        /// <summary>
        /// Set while UpdateSelection changes the list box selection, so the SelectedIndexChanged
        /// handler ignores it instead of posting a highlight again.
        /// </summary>
        private bool _updating;
        private string _message = "Press the button to check the document for plagiarism.";

        private Panel panelTop;
        private Button buttonCheck;
        private Label labelResult;
        private ListBox listBoxMatches;
        private Panel panelSteps;
        private Button buttonPrev;
        private Button buttonNext;

        public PlagiarismControl()
        {
            InitializeComponent();
            // ShowPlagiarism is still null at this point, so the first Display only shows the
            // start message.
            Display();
        }

        public event EventHandler<EventArgs<int>> PlagiarismChecked;

        public Action<XCommand> PostPlagiarismCommand { get; set; }

        public Action<LinkedList<XPlagiarism>> ShowPlagiarism { get; set; }

        internal void CheckPlagiarism()
        {
            // With no way to post commands, no check starts and the view stays as it is.
            if (PostPlagiarismCommand == null)
                return;

            // Each check gets a fresh list, and the callback captures this local. For example, if
            // check A is still running when check B starts, A's answer carries list A. That no
            // longer equals _plagiarisms (which is B), so A's answer is dropped.
            LinkedList<XPlagiarism> plagiarisms = new LinkedList<XPlagiarism>();
            _plagiarisms = plagiarisms;
            _current = null;
            _checking = true;
            _message = "Checking for plagiarism...";
            // With _checking set, Display disables the button, empties the list box and calls
            // ShowPlagiarism(null), which clears the old marks.
            Display();
            PostPlagiarismCommand(new XPlagiarismCommand(plagiarisms,
                delegate(int percent) { PlagiarismCheckFinished(plagiarisms, percent); },
                Actions.CheckPlagiarism));
        }

        /// <summary>
        /// May run on the checker's thread: marshalled to the UI thread. An answer to an earlier
        /// check than the last one started is dropped.
        /// </summary>
        private void PlagiarismCheckFinished(LinkedList<XPlagiarism> plagiarisms, int percent)
        {
            if (InvokeRequired)
            {
                // The method re-enters on the UI thread with the same arguments, so the staleness
                // test and all field writes happen on one thread.
                BeginInvoke(new Action<LinkedList<XPlagiarism>, int>(PlagiarismCheckFinished), plagiarisms, percent);
                return;
            }
            if (plagiarisms != _plagiarisms)
                return;

            _checking = false;
            // The limit is checked before the percentage. Neither failure branch raises
            // PlagiarismChecked.
            if (XCore.TrialMode == TrialMode.LimitsOver)
            {
                _plagiarisms = null;
                _message = LimitsMessage;
            }
            else if (percent < 0)
            {
                _plagiarisms = null;
                _message = "The plagiarism check failed. Please try again later.";
            }
            else
            {
                _current = plagiarisms.First;
                // For example, percent 12 with three matches gives "12% of the text matches other
                // sources:" and selects the first match. An empty list gives "No plagiarism
                // found." whatever the percentage, and the event is still raised.
                _message = _current == null ? "No plagiarism found." : percent + "% of the text matches other sources:";
                if (PlagiarismChecked != null)
                    PlagiarismChecked(this, new EventArgs<int>(percent));
            }
            Display();
            // Highlight does nothing while _current is null, so failures and empty results post no
            // highlight command.
            Highlight();
        }

        internal void GoNext()
        {
            // At the last match this does nothing; UpdateSelection has already disabled the button
            // there.
            if (_current != null && _current.Next != null)
                GoTo(_current.Next);
        }

        internal void GoPrev()
        {
            if (_current != null && _current.Previous != null)
                GoTo(_current.Previous);
        }

        private void GoTo(LinkedListNode<XPlagiarism> node)
        {
            _current = node;
            UpdateSelection();
            Highlight();
        }

        private void Highlight()
        {
            if (_current != null && PostPlagiarismCommand != null)
            {
                // This is the screen Y of the Next button's top edge, or 0 before its handle
                // exists.
                int y = buttonNext.IsHandleCreated ? buttonNext.PointToScreen(Point.Empty).Y : 0;
                PostPlagiarismCommand(new XHighlightPlagiarismCommand(_current.Value, y));
            }
        }

        /// <summary>
        /// Refreshes the view and marks the listed matches again (the marks are cleared when
        /// another tab is shown).
        /// </summary>
        public void Display()
        {
            buttonCheck.Enabled = !_checking;
            labelResult.Text = _message;
            listBoxMatches.Items.Clear();
            // While a check runs, _plagiarisms already points at the new list, which may still be
            // filling, so no list is shown.
            LinkedList<XPlagiarism> shown = _checking ? null : _plagiarisms;
            if (shown != null)
            {
                foreach (XPlagiarism p in shown)
                    listBoxMatches.Items.Add("\"" + p.Text + "\" - " + p.Description);
            }
            UpdateSelection();
            if (ShowPlagiarism != null)
                ShowPlagiarism(shown != null && shown.Count > 0 ? shown : null);
        }

        private void UpdateSelection()
        {
            _updating = true;
            int index = 0;
            // The index is found by counting Previous links; for example, the third node gives 2.
            for (LinkedListNode<XPlagiarism> n = _current; n != null && n.Previous != null; n = n.Previous)
                index++;
            // An index beyond the list box's items leaves nothing selected.
            listBoxMatches.SelectedIndex = _current != null && index < listBoxMatches.Items.Count ? index : -1;
            buttonPrev.Enabled = _current != null && _current.Previous != null;
            buttonNext.Enabled = _current != null && _current.Next != null;
            _updating = false;
        }

        private void listBoxMatches_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changes made by code, a missing list and a cleared selection are ignored.
            if (_updating || _plagiarisms == null || listBoxMatches.SelectedIndex < 0)
                return;
            // The node is found by walking SelectedIndex steps from First, the reverse of the
            // count in UpdateSelection.
            LinkedListNode<XPlagiarism> n = _plagiarisms.First;
            for (int i = 0; i < listBoxMatches.SelectedIndex && n != null; i++)
                n = n.Next;
            if (n != null)
                GoTo(n);
        }

        private void buttonCheck_Click(object sender, EventArgs e)
        {
            CheckPlagiarism();
        }

        private void buttonPrev_Click(object sender, EventArgs e)
        {
            GoPrev();
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            GoNext();
        }

        private void InitializeComponent()
        {
            this.panelTop = new System.Windows.Forms.Panel();
            this.buttonCheck = new System.Windows.Forms.Button();
            this.labelResult = new System.Windows.Forms.Label();
            this.listBoxMatches = new System.Windows.Forms.ListBox();
            this.panelSteps = new System.Windows.Forms.Panel();
            this.buttonPrev = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.panelTop.SuspendLayout();
            this.panelSteps.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCheck
            // 
            this.buttonCheck.Location = new System.Drawing.Point(0, 3);
            this.buttonCheck.Name = "buttonCheck";
            this.buttonCheck.Size = new System.Drawing.Size(150, 25);
            this.buttonCheck.TabIndex = 0;
            this.buttonCheck.Text = "Check for plagiarism";
            this.buttonCheck.UseVisualStyleBackColor = true;
            this.buttonCheck.Click += new System.EventHandler(this.buttonCheck_Click);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.buttonCheck);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(300, 32);
            this.panelTop.TabIndex = 0;
            // 
            // labelResult
            // 
            this.labelResult.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelResult.Name = "labelResult";
            this.labelResult.Size = new System.Drawing.Size(300, 40);
            this.labelResult.TabIndex = 1;
            // 
            // listBoxMatches
            // 
            this.listBoxMatches.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxMatches.HorizontalScrollbar = true;
            this.listBoxMatches.IntegralHeight = false;
            this.listBoxMatches.Name = "listBoxMatches";
            this.listBoxMatches.TabIndex = 2;
            this.listBoxMatches.SelectedIndexChanged += new System.EventHandler(this.listBoxMatches_SelectedIndexChanged);
            // 
            // buttonPrev
            // 
            this.buttonPrev.Location = new System.Drawing.Point(0, 4);
            this.buttonPrev.Name = "buttonPrev";
            this.buttonPrev.Size = new System.Drawing.Size(75, 25);
            this.buttonPrev.TabIndex = 0;
            this.buttonPrev.Text = "Previous";
            this.buttonPrev.UseVisualStyleBackColor = true;
            this.buttonPrev.Click += new System.EventHandler(this.buttonPrev_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.Location = new System.Drawing.Point(81, 4);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(75, 25);
            this.buttonNext.TabIndex = 1;
            this.buttonNext.Text = "Next";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // panelSteps
            // 
            this.panelSteps.Controls.Add(this.buttonPrev);
            this.panelSteps.Controls.Add(this.buttonNext);
            this.panelSteps.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelSteps.Name = "panelSteps";
            this.panelSteps.Size = new System.Drawing.Size(300, 32);
            this.panelSteps.TabIndex = 3;
            // 
            // PlagiarismControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.listBoxMatches);
            this.Controls.Add(this.panelSteps);
            this.Controls.Add(this.labelResult);
            this.Controls.Add(this.panelTop);
            this.Name = "PlagiarismControl";
            this.Size = new System.Drawing.Size(300, 300);
            this.panelTop.ResumeLayout(false);
            this.panelSteps.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
