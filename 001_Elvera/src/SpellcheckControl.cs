/*
 * A Windows Forms user control that shows checking results in four tabs: grammar, spelling,
 * synonyms (the enhancement list) and plagiarism. The host hands in an XMistakes collection and
 * callbacks through properties and setters, and this class passes them on to the three
 * MistakeListControl instances. Those lists share this control's GoNextTab/GoPrevTab navigation.
 * When a list's CountChanged fires, the update is queued onto the UI thread, where it rewrites the
 * XTabPageInfo kept in that tab's Tag. The tab control's PaintTabText event then draws the caption
 * and a coloured count from that Tag. Showing the control or selecting a tab tells the host,
 * through MarkMistakes, which list to highlight.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Elvera.UI;

namespace Elvera
{
    public partial class SpellcheckControl : UserControl
    {
        /// <summary>
        /// The current result set. It is null until the host assigns Mistakes, and
        /// UpdateUiByTabSelected reads its lists for tabs 0–2, so it must be set before the control
        /// is shown on one of those tabs.
        /// </summary>
        private XMistakes _mistakes;
        /// <summary>
        /// Host callback that highlights the given list in the document; this class passes null to
        /// clear all marks.
        /// </summary>
        private Action<XMistakeTypesList> _markMistakes;
        private ReviewNeededDelegate _reviewNeeded;
        private Action<string> _showMessage;
        private MethodInvoker _recheck;
        private XSentencesChecker _checker;

        public SpellcheckControl()
        {
            // The designer sets every tab page's Tag to an empty string, so the Tags are replaced
            // right after this call.
            InitializeComponent();
            // UpdateTabCount, the plagiarism handler and PaintTabText all cast Tag to
            // XTabPageInfo, so these assignments must come before any of those run.
            tabPageGrammar.Tag = new XTabPageInfo(tabPageGrammar, "Grammar");
            tabPageSpelling.Tag = new XTabPageInfo(tabPageSpelling, "Spelling");
            tabPageEnhancement.Tag = new XTabPageInfo(tabPageEnhancement, "Synonyms");
            tabPagePlagiarism.Tag = new XTabPageInfo(tabPagePlagiarism, "Plagiarism");
            // Text is kept equal to caption, space and count text, for example "Grammar " while no
            // count exists yet, so it matches what PaintTabText draws.
            tabPageGrammar.Text = ((XTabPageInfo)tabPageGrammar.Tag).TextForMeasure;
            tabPageSpelling.Text = ((XTabPageInfo)tabPageSpelling.Tag).TextForMeasure;
            tabPageEnhancement.Text = ((XTabPageInfo)tabPageEnhancement.Tag).TextForMeasure;
            tabPagePlagiarism.Text = ((XTabPageInfo)tabPagePlagiarism.Tag).TextForMeasure;
            // The three mistake tabs start disabled, which makes them paint grey and be skipped by
            // tab navigation, until UpdateTabCount first reports a count for them; the plagiarism
            // tab stays enabled.
            tabPageGrammar.Enabled = false;
            tabPageSpelling.Enabled = false;
            tabPageEnhancement.Enabled = false;
            plagiarismControl.PlagiarismChecked += new EventHandler<EventArgs<int>>(plagiarismControl_PlagiarismChecked);
            // The list controls move between tabs only through these callbacks, so their next and
            // previous buttons follow the skip rules of GoNextTab and GoPrevTab.
            grammarMistakeListControl.GoNextTab = new MethodInvoker(GoNextTab);
            spellingMistakeListControl.GoNextTab = new MethodInvoker(GoNextTab);
            enhancementMistakeListControl.GoNextTab = new MethodInvoker(GoNextTab);
            grammarMistakeListControl.GoPrevTab = new MethodInvoker(GoPrevTab);
            spellingMistakeListControl.GoPrevTab = new MethodInvoker(GoPrevTab);
            enhancementMistakeListControl.GoPrevTab = new MethodInvoker(GoPrevTab);
        }

        public XMistakes Mistakes
        {
            get
            {
                return _mistakes;
            }
            set
            {
                // A null value is stored but not passed on: the list controls keep their previous
                // collection and subscriptions.
                _mistakes = value;
                if (_mistakes != null)
                {
                    grammarMistakeListControl.Mistakes = _mistakes;
                    grammarMistakeListControl.CurrentMistakeList = _mistakes.GrammarMistakes;
                    grammarMistakeListControl.MistakeTypesList = _mistakes.GrammarMistakes;
                    // Each non-null assignment adds another handler to the new collection's
                    // CountChanged events.
                    _mistakes.GrammarMistakes.CountChanged += new EventHandler(GrammarMistakes_CountChanged);

                    spellingMistakeListControl.Mistakes = _mistakes;
                    spellingMistakeListControl.CurrentMistakeList = _mistakes.SpellingMistakes;
                    spellingMistakeListControl.MistakeTypesList = _mistakes.SpellingMistakes;
                    _mistakes.SpellingMistakes.CountChanged += new EventHandler(SpellingMistakes_CountChanged);

                    enhancementMistakeListControl.Mistakes = _mistakes;
                    enhancementMistakeListControl.CurrentMistakeList = _mistakes.EnhancementMistakes;
                    enhancementMistakeListControl.MistakeTypesList = _mistakes.EnhancementMistakes;
                    _mistakes.EnhancementMistakes.CountChanged += new EventHandler(EnhancementMistakes_CountChanged);
                }
            }
        }
        
        /// <summary>
        /// Delegate type needed to pass UpdateTabCount to BeginInvoke with its two arguments.
        /// </summary>
        private delegate void UpdateTabCountDelegate(TabPage tabPage, int count);
        /// <summary>
        /// Runs on the UI thread. A count of 3 sets "3" in dark red, giving the Text "Spelling 3";
        /// a count of 0 sets "ok" in green. It also enables the tab, so a tab becomes usable after
        /// its first report even when the report is zero.
        /// </summary>
        private void UpdateTabCount(TabPage tabPage, int count)
        {
            XTabPageInfo info = (XTabPageInfo)tabPage.Tag;
            if (count > 0)
            {
                info.MistakeCountText = count.ToString();
                info.MistakeCountColor = Color.DarkRed;
            }
            else
            {
                info.MistakeCountText = "ok";
                info.MistakeCountColor = Color.Green;
            }
            tabPage.Enabled = true;
            tabPage.Text = info.TextForMeasure;
        }

        private void plagiarismControl_PlagiarismChecked(object sender, EventArgs<int> e)
        {
            XTabPageInfo info = (XTabPageInfo)tabPagePlagiarism.Tag;
            // The value is shown as a percentage, so 12 becomes "12%" in dark red, and 0 becomes
            // "ok". Unlike UpdateTabCount, this does not change Enabled.
            if (e.Data > 0)
            {
                info.MistakeCountText = e.Data.ToString() + "%";
                info.MistakeCountColor = Color.DarkRed;
            }
            else
            {
                info.MistakeCountText = "ok";
                info.MistakeCountColor = Color.Green;
            }
            tabPagePlagiarism.Text = info.TextForMeasure;
        }        

        private void EnhancementMistakes_CountChanged(object sender, EventArgs e)
        {
            // CountChanged may be raised off the UI thread, so the update is queued with
            // BeginInvoke. The count is read now, when the event fires, not when the queued update
            // runs. BeginInvoke needs the control's window handle to exist.
            BeginInvoke(new UpdateTabCountDelegate(UpdateTabCount), new object[] { tabPageEnhancement, _mistakes.EnhancementMistakes.Count });
        }
        private void SpellingMistakes_CountChanged(object sender, EventArgs e)
        {
            BeginInvoke(new UpdateTabCountDelegate(UpdateTabCount), new object[] { tabPageSpelling, _mistakes.SpellingMistakes.Count });
        }
        private void GrammarMistakes_CountChanged(object sender, EventArgs e)
        {
            BeginInvoke(new UpdateTabCountDelegate(UpdateTabCount), new object[] { tabPageGrammar, _mistakes.GrammarMistakes.Count });
        }
        private void SpellcheckControl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                // In trial mode this shows the upgrade panel over the tabs.
                ShowUpgradePanelIfNeeded();
                // Lets pending window messages run before the selected list is marked and
                // highlighted.
                Application.DoEvents();
                UpdateUiByTabSelected();
            }
            else
            {
                // Hiding the lists and clearing the marks with null means no highlight stays in
                // the document while this control is hidden.
                grammarMistakeListControl.Visible = false;
                spellingMistakeListControl.Visible = false;
                enhancementMistakeListControl.Visible = false;
                if (MarkMistakes != null)
                    MarkMistakes(null);
            }
        }

        public void SetPostCommand(Action<XCommand> postCommand)
        {
            // All three lists send their commands to the same callback.
            grammarMistakeListControl.PostCommand = postCommand;
            spellingMistakeListControl.PostCommand = postCommand;
            enhancementMistakeListControl.PostCommand = postCommand;
        }

        public Action<XMistakeTypesList> MarkMistakes
        {
            get
            {
                return _markMistakes;
            }
            set
            {
                _markMistakes = value;
            }
        }

        public void SetPostPlagiarismCommand(Action<XCommand> postPlagiarismCommand)
        {
            plagiarismControl.PostPlagiarismCommand = postPlagiarismCommand;
        }

        public void SetShowPlagiarism(Action<LinkedList<XPlagiarism>> showPlagiarism)
        {
            plagiarismControl.ShowPlagiarism = showPlagiarism;
        }

        public ReviewNeededDelegate ReviewNeeded
        {
            get
            {
                return _reviewNeeded;
            }
            set
            {
                _reviewNeeded = value;
                // As with Mistakes, a null value is stored but not passed on, so the lists keep
                // the previous delegate.
                if (_reviewNeeded != null)
                {
                    grammarMistakeListControl.ReviewNeeded = _reviewNeeded;
                    spellingMistakeListControl.ReviewNeeded = _reviewNeeded;
                    enhancementMistakeListControl.ReviewNeeded = _reviewNeeded;
                }
                
            }
        }

        public Action<string> ShowMessage
        {
            get
            {
                return _showMessage;
            }
            set
            {
                _showMessage = value;
                // A null value is not passed on; the lists keep the previous delegate.
                if (_showMessage != null)
                {
                    grammarMistakeListControl.ShowMessage = _showMessage;
                    spellingMistakeListControl.ShowMessage = _showMessage;
                    enhancementMistakeListControl.ShowMessage = _showMessage;
                }
            }
        }

        public MethodInvoker Recheck
        {
            get
            {
                return _recheck;
            }
            set
            {
                _recheck = value;
            }
        }

        public void NoNewMistakesFound()
        {
            grammarMistakeListControl.NoNewMistakesFound();
            spellingMistakeListControl.NoNewMistakesFound();
            enhancementMistakeListControl.NoNewMistakesFound();
        }

        public void UpdateData()
        {
            grammarMistakeListControl.UpdateData();
            spellingMistakeListControl.UpdateData();
            enhancementMistakeListControl.UpdateData();
        }

        private void tabControlMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUiByTabSelected();
        }
        /// <summary>
        /// Tab indices map in the designer's order: 0 grammar, 1 spelling, 2 enhancement, 3
        /// plagiarism. Changing the page order breaks this mapping, and the mappings in DoAction
        /// and the navigation methods too. Each of the first three cases shows its list, marks it
        /// in the document and highlights its current mistake.
        /// </summary>
        private void UpdateUiByTabSelected()
        {
            if (tabControlMain.SelectedIndex == 0)
            {
                grammarMistakeListControl.Visible = true;
                if (MarkMistakes != null)
                    MarkMistakes(_mistakes.GrammarMistakes);
                grammarMistakeListControl.RaiseHighlightMistake(true);
            }
            else if (tabControlMain.SelectedIndex == 1)
            {
                spellingMistakeListControl.Visible = true;
                if (MarkMistakes != null)
                    MarkMistakes(_mistakes.SpellingMistakes);
                spellingMistakeListControl.RaiseHighlightMistake(true);
            }
            else if (tabControlMain.SelectedIndex == 2)
            {
                enhancementMistakeListControl.Visible = true;
                if (MarkMistakes != null)
                    MarkMistakes(_mistakes.EnhancementMistakes);
                enhancementMistakeListControl.RaiseHighlightMistake(true);
            }
            else if (tabControlMain.SelectedIndex == 3)
            {
                // The plagiarism tab has no mistake list, so the marks are cleared before the
                // plagiarism view is displayed.
                if (MarkMistakes != null)
                    MarkMistakes(null);
                plagiarismControl.Display();
            }
        }

        public XSentencesChecker Checker
        {
            get
            {
                return _checker;
            }
            set
            {
                _checker = value;
            }
        }

        /// <summary>
        /// Switches to the tab that matches the mistake's category, then hands the action to that
        /// list. Changing SelectedIndex raises SelectedIndexChanged, which marks the new list.
        /// DoEvents lets that work and the repaint finish before the action runs. Categories other
        /// than these three are ignored.
        /// </summary>
        public void DoAction(XMistake m, Actions action, string replacement)
        {
            if (m.Category == MistakeCategory.Grammar)
            {
                if (tabControlMain.SelectedIndex != 0)
                    tabControlMain.SelectedIndex = 0;
                Application.DoEvents();
                grammarMistakeListControl.DoAction(m, action, replacement);
            }
            else if (m.Category == MistakeCategory.Spelling)
            {
                if (tabControlMain.SelectedIndex != 1)
                    tabControlMain.SelectedIndex = 1;
                Application.DoEvents();
                spellingMistakeListControl.DoAction(m, action, replacement);
            }
            else if (m.Category == MistakeCategory.Enhancement)
            {
                if (tabControlMain.SelectedIndex != 2)
                    tabControlMain.SelectedIndex = 2;
                Application.DoEvents();
                enhancementMistakeListControl.DoAction(m, action, replacement);
            }
        }

        /// <summary>
        /// Forward steps stop at index 2, so this never moves onto the plagiarism tab. A disabled
        /// tab is skipped by calling again; with no enabled tab ahead the selection goes back.
        /// </summary>
        public void GoNextTab()
        {
            // Trace with tab 1 and tab 2 both disabled, starting at 0. The index moves to 1, and
            // the recursive call moves it to 2. A third call cannot advance from 2 and restores 2.
            // The call before it finds 2 disabled and restores 1, and the outermost call restores
            // 0. Each intermediate change fires SelectedIndexChanged, so intermediate tabs are
            // briefly marked.
            int index = tabControlMain.SelectedIndex;
            if (tabControlMain.SelectedIndex < 2)
                tabControlMain.SelectedIndex++;
            if (!tabControlMain.SelectedTab.Enabled && tabControlMain.SelectedIndex != index)
                GoNextTab();
            if (!tabControlMain.SelectedTab.Enabled)
                tabControlMain.SelectedIndex = index;
        }

        /// <summary>
        /// Backward steps stop at index 0, and disabled tabs are skipped by calling again; with no
        /// enabled tab behind the selection goes back.
        /// </summary>
        public void GoPrevTab()
        {
            // The saved index is the one this call restores when recursion ends on a disabled tab.
            // The unwinding mirrors GoNextTab in the other direction.
            int index = tabControlMain.SelectedIndex;
            if (tabControlMain.SelectedIndex > 0)
                tabControlMain.SelectedIndex--;
            if (!tabControlMain.SelectedTab.Enabled && tabControlMain.SelectedIndex != index)
                GoPrevTab();
            if (!tabControlMain.SelectedTab.Enabled)
                tabControlMain.SelectedIndex = index;
        }

        /// <summary>
        /// Per-tab display state. OriginalCaption is the full name, Caption is the possibly
        /// shortened name that is drawn, and MistakeCountText is drawn right-aligned in
        /// MistakeCountColor.
        /// </summary>
        private class XTabPageInfo
        {
            /// <summary>
            /// These defaults are overwritten by the constructor.
            /// </summary>
            private string _originalCaption = "tabPage";
            private string _caption = "tabPage";
            private string _mistakeCountText = "";
            private Color _mistakeCountColor = Color.DarkRed;
            private TabPage _tabPage;
            private int _maxWidth;

            public string Caption
            {
                get
                {
                    return _caption;
                }
                set
                {
                    _caption = value;
                }
            }
            public string OriginalCaption
            {
                get
                {
                    return _originalCaption;
                }
                set
                {
                    _originalCaption = value;
                }
            }
            public string MistakeCountText
            {
                get
                {
                    return _mistakeCountText;
                }
                set
                {
                    _mistakeCountText = value;
                }
            }
            public Color MistakeCountColor
            {
                get
                {
                    return _mistakeCountColor;
                }
                set
                {
                    _mistakeCountColor = value;
                }
            }

            public XTabPageInfo(TabPage tabPage, string originalCaption)
            {
                _originalCaption = originalCaption;
                _caption = originalCaption;
                _tabPage = tabPage;
            }
            
            /// <summary>
            /// The caption, a space and the count text. It is used as the tab's Text and as the
            /// string that MaxWidth measures.
            /// </summary>
            public string TextForMeasure
            {
                get
                {
                    return _caption + " " + _mistakeCountText;
                }
            }

            /// <summary>
            /// The setter restarts from the full caption, then shortens it while the measured text
            /// plus 12 pixels is wider than the limit. For "Plagiarism", the first pass removes the
            /// last letter and turns the last three characters into dots, giving "Plagia...". The
            /// next pass gives "Plagi...". The first character is never replaced, and the loop
            /// stops once the caption is one character long.
            /// </summary>
            public int MaxWidth
            {
                get
                {
                    return _maxWidth;
                }
                set
                {
                    _maxWidth = value;
                    _caption = _originalCaption;
                    StringBuilder sb = new StringBuilder(_originalCaption);
                    while (_caption.Length > 1 && TextRenderer.MeasureText(TextForMeasure, _tabPage.Font).Width + 12 > _maxWidth)
                    {
                        sb.Remove(sb.Length - 1, 1);
                        for (int i = sb.Length - 1; i > 0 && i > sb.Length - 4; i--)
                        {
                            sb[i] = '.';
                        }
                        _caption = sb.ToString();
                    }
                    // Writes the result back to the tab and repaints it, so the new caption shows
                    // at once.
                    _tabPage.Text = TextForMeasure;
                    _tabPage.Refresh();
                }
            }
        }

        private void tabControlMain_PaintTabText(object sender, XPaintTabTextEventArgs e)
        {
            // The tab rectangle is inset by 5 pixels on each side and 1 at the top, so a tab 100
            // pixels wide gives 90 pixels of room to draw in.
            Rectangle r = tabControlMain.GetTabRect(e.TabIndex);
            r = new Rectangle(r.Left + 5, r.Top + 1, r.Width - 10, r.Height);
            TabPage tabPage = tabControlMain.TabPages[e.TabIndex];            
            XTabPageInfo info = (XTabPageInfo)tabPage.Tag;
            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;
                sf.Trimming = StringTrimming.None;
                sf.FormatFlags = StringFormatFlags.NoWrap;

                // SystemBrushes are owned by the system and are not disposed here; the coloured
                // brush below is created here, so it is disposed.
                Brush brush = (tabPage.Enabled ? SystemBrushes.ControlText : SystemBrushes.ControlDark);
                e.Graphics.DrawString(info.Caption, tabControlMain.Font, brush, r, sf);
            }

            // Disabled tabs show only the grey caption, with no count.
            if (tabPage.Enabled)
            {
                using (StringFormat sf = new StringFormat())
                {
                    sf.Alignment = StringAlignment.Far;
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Trimming = StringTrimming.None;
                    sf.FormatFlags = StringFormatFlags.NoWrap;

                    using (Brush brush = new SolidBrush(info.MistakeCountColor))
                    {
                        // Right alignment puts the count at the far edge of the same rectangle as
                        // the left-aligned caption.
                        e.Graphics.DrawString(info.MistakeCountText, tabControlMain.Font, brush, r, sf);
                    }
                }
            }
        }

        private void tabControlMain_SizeChanged(object sender, EventArgs e)
        {
        }

        private void ShowUpgradePanelIfNeeded()
        {
            // Any trial mode other than NotTrial counts as trial and shows the upgrade panel.
            bool showUpgradeInfo = XCore.TrialMode != TrialMode.NotTrial;
            if (!showUpgradeInfo)
            {
                tabControlMain.Visible = true;
                panelUpgrade.Visible = false;
            }
            else
            {
                userControlTrial.ShowTrialMode(XCore.TrialMode);
                // panelUpgrade was added to Controls before tabControlMain, which puts it in front
                // in the z-order. Docked to fill, it covers the tabs, even though tabControlMain
                // is not hidden here.
                panelUpgrade.Visible = true;
            }
        }

        public void SetGetDocText(GetDocText getDocText)
        {
            // Passed on to the trial panel; this class does not call it.
            userControlTrial.SetGetDocText(getDocText);
        }
    }
}

namespace Elvera
{
partial class SpellcheckControl
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // Only the components container (the tooltip) is disposed here; base.Dispose disposes the
        // child controls.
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
            components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelUpgrade = new System.Windows.Forms.Panel();
            this.userControlTrial = new Elvera.UI.UserControlTrial();
            this.tabControlMain = new ElveraTabControl();
            this.tabPageGrammar = new System.Windows.Forms.TabPage();
            this.grammarMistakeListControl = new Elvera.MistakeListControl();
            this.tabPageSpelling = new System.Windows.Forms.TabPage();
            this.spellingMistakeListControl = new Elvera.MistakeListControl();
            this.tabPageEnhancement = new System.Windows.Forms.TabPage();
            this.enhancementMistakeListControl = new Elvera.MistakeListControl();
            this.tabPagePlagiarism = new System.Windows.Forms.TabPage();
            this.plagiarismControl = new Elvera.PlagiarismControl();
            this.panelUpgrade.SuspendLayout();
            this.tabControlMain.SuspendLayout();
            this.tabPageGrammar.SuspendLayout();
            this.tabPageSpelling.SuspendLayout();
            this.tabPageEnhancement.SuspendLayout();
            this.tabPagePlagiarism.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelUpgrade
            // 
            this.panelUpgrade.BackColor = System.Drawing.SystemColors.Control;
            this.panelUpgrade.Controls.Add(this.userControlTrial);
            this.panelUpgrade.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelUpgrade.Location = new System.Drawing.Point(0, 0);
            this.panelUpgrade.Name = "panelUpgrade";
            this.panelUpgrade.Size = new System.Drawing.Size(440, 463);
            this.panelUpgrade.TabIndex = 1;
            this.panelUpgrade.Visible = false;
            // 
            // userControlTrial
            // 
            this.userControlTrial.AutoScroll = true;
            this.userControlTrial.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControlTrial.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.userControlTrial.Location = new System.Drawing.Point(0, 0);
            this.userControlTrial.Name = "userControlTrial";
            this.userControlTrial.Size = new System.Drawing.Size(440, 463);
            this.userControlTrial.TabIndex = 0;
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPageGrammar);
            this.tabControlMain.Controls.Add(this.tabPageSpelling);
            this.tabControlMain.Controls.Add(this.tabPageEnhancement);
            this.tabControlMain.Controls.Add(this.tabPagePlagiarism);
            this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlMain.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tabControlMain.ItemSize = new System.Drawing.Size(0, 20);
            this.tabControlMain.Location = new System.Drawing.Point(0, 0);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.Padding = new System.Drawing.Point(9, 0);
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(440, 463);
            this.tabControlMain.TabIndex = 1;
            this.tabControlMain.PaintTabText += new System.EventHandler<XPaintTabTextEventArgs>(this.tabControlMain_PaintTabText);
            this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
            this.tabControlMain.SizeChanged += new System.EventHandler(this.tabControlMain_SizeChanged);
            // 
            // tabPageGrammar
            // 
            this.tabPageGrammar.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tabPageGrammar.Controls.Add(this.grammarMistakeListControl);
            this.tabPageGrammar.Location = new System.Drawing.Point(4, 24);
            this.tabPageGrammar.Name = "tabPageGrammar";
            this.tabPageGrammar.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGrammar.Size = new System.Drawing.Size(432, 435);
            this.tabPageGrammar.TabIndex = 0;
            this.tabPageGrammar.Tag = "";
            this.tabPageGrammar.Text = "    Grammar  ";
            // 
            // grammarMistakeListControl
            // 
            this.grammarMistakeListControl.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.grammarMistakeListControl.CurrentMistakeList = null;
            this.grammarMistakeListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grammarMistakeListControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.grammarMistakeListControl.GoNextTab = null;
            this.grammarMistakeListControl.GoPrevTab = null;
            this.grammarMistakeListControl.Location = new System.Drawing.Point(3, 3);
            this.grammarMistakeListControl.Mistakes = null;
            this.grammarMistakeListControl.MistakeTypesList = null;
            this.grammarMistakeListControl.Name = "grammarMistakeListControl";
            this.grammarMistakeListControl.Padding = new System.Windows.Forms.Padding(8);
            this.grammarMistakeListControl.PostCommand = null;
            this.grammarMistakeListControl.ReviewNeeded = null;
            this.grammarMistakeListControl.ShowMessage = null;
            this.grammarMistakeListControl.Size = new System.Drawing.Size(426, 429);
            this.grammarMistakeListControl.TabIndex = 0;
            this.grammarMistakeListControl.ViewMode = Elvera.ViewModes.Grammar;
            // 
            // tabPageSpelling
            // 
            this.tabPageSpelling.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tabPageSpelling.Controls.Add(this.spellingMistakeListControl);
            this.tabPageSpelling.Location = new System.Drawing.Point(4, 24);
            this.tabPageSpelling.Name = "tabPageSpelling";
            this.tabPageSpelling.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSpelling.Size = new System.Drawing.Size(192, 72);
            this.tabPageSpelling.TabIndex = 1;
            this.tabPageSpelling.Tag = "";
            this.tabPageSpelling.Text = "    Spelling  ";
            // 
            // spellingMistakeListControl
            // 
            this.spellingMistakeListControl.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.spellingMistakeListControl.CurrentMistakeList = null;
            this.spellingMistakeListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spellingMistakeListControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.spellingMistakeListControl.GoNextTab = null;
            this.spellingMistakeListControl.GoPrevTab = null;
            this.spellingMistakeListControl.Location = new System.Drawing.Point(3, 3);
            this.spellingMistakeListControl.Mistakes = null;
            this.spellingMistakeListControl.MistakeTypesList = null;
            this.spellingMistakeListControl.Name = "spellingMistakeListControl";
            this.spellingMistakeListControl.Padding = new System.Windows.Forms.Padding(8);
            this.spellingMistakeListControl.PostCommand = null;
            this.spellingMistakeListControl.ReviewNeeded = null;
            this.spellingMistakeListControl.ShowMessage = null;
            this.spellingMistakeListControl.Size = new System.Drawing.Size(186, 66);
            this.spellingMistakeListControl.TabIndex = 0;
            this.spellingMistakeListControl.ViewMode = Elvera.ViewModes.Spelling;
            // 
            // tabPageEnhancement
            // 
            this.tabPageEnhancement.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tabPageEnhancement.Controls.Add(this.enhancementMistakeListControl);
            this.tabPageEnhancement.Location = new System.Drawing.Point(4, 24);
            this.tabPageEnhancement.Name = "tabPageEnhancement";
            this.tabPageEnhancement.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageEnhancement.Size = new System.Drawing.Size(192, 72);
            this.tabPageEnhancement.TabIndex = 2;
            this.tabPageEnhancement.Tag = "";
            this.tabPageEnhancement.Text = "    Synonyms  ";
            // 
            // enhancementMistakeListControl
            // 
            this.enhancementMistakeListControl.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.enhancementMistakeListControl.CurrentMistakeList = null;
            this.enhancementMistakeListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enhancementMistakeListControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.enhancementMistakeListControl.GoNextTab = null;
            this.enhancementMistakeListControl.GoPrevTab = null;
            this.enhancementMistakeListControl.Location = new System.Drawing.Point(3, 3);
            this.enhancementMistakeListControl.Mistakes = null;
            this.enhancementMistakeListControl.MistakeTypesList = null;
            this.enhancementMistakeListControl.Name = "enhancementMistakeListControl";
            this.enhancementMistakeListControl.Padding = new System.Windows.Forms.Padding(8);
            this.enhancementMistakeListControl.PostCommand = null;
            this.enhancementMistakeListControl.ReviewNeeded = null;
            this.enhancementMistakeListControl.ShowMessage = null;
            this.enhancementMistakeListControl.Size = new System.Drawing.Size(186, 66);
            this.enhancementMistakeListControl.TabIndex = 0;
            this.enhancementMistakeListControl.ViewMode = Elvera.ViewModes.Enhancement;
            // 
            // tabPagePlagiarism
            // 
            this.tabPagePlagiarism.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tabPagePlagiarism.Controls.Add(this.plagiarismControl);
            this.tabPagePlagiarism.Location = new System.Drawing.Point(4, 24);
            this.tabPagePlagiarism.Name = "tabPagePlagiarism";
            this.tabPagePlagiarism.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePlagiarism.Size = new System.Drawing.Size(192, 72);
            this.tabPagePlagiarism.TabIndex = 3;
            this.tabPagePlagiarism.Tag = "";
            this.tabPagePlagiarism.Text = "    Plagiarism  ";
            // 
            // plagiarismControl
            // 
            this.plagiarismControl.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.plagiarismControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plagiarismControl.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.plagiarismControl.Location = new System.Drawing.Point(3, 3);
            this.plagiarismControl.Name = "plagiarismControl";
            this.plagiarismControl.Padding = new System.Windows.Forms.Padding(8);
            this.plagiarismControl.PostPlagiarismCommand = null;
            this.plagiarismControl.ShowPlagiarism = null;
            this.plagiarismControl.Size = new System.Drawing.Size(186, 66);
            this.plagiarismControl.TabIndex = 0;
            // 
            // SpellcheckControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelUpgrade);
            this.Controls.Add(this.tabControlMain);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "SpellcheckControl";
            this.Size = new System.Drawing.Size(440, 463);
            this.VisibleChanged += new System.EventHandler(this.SpellcheckControl_VisibleChanged);
            this.panelUpgrade.ResumeLayout(false);
            this.tabControlMain.ResumeLayout(false);
            this.tabPageGrammar.ResumeLayout(false);
            this.tabPageSpelling.ResumeLayout(false);
            this.tabPageEnhancement.ResumeLayout(false);
            this.tabPagePlagiarism.ResumeLayout(false);
            this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.ToolTip toolTip;
    private MistakeListControl grammarMistakeListControl;
    private MistakeListControl spellingMistakeListControl;
    private MistakeListControl enhancementMistakeListControl;
    private PlagiarismControl plagiarismControl;
    /// <summary>
    /// The order in which pages are added to this control fixes the indices 0–3 used by
    /// UpdateUiByTabSelected, DoAction and the navigation methods.
    /// </summary>
    private ElveraTabControl tabControlMain;
    private System.Windows.Forms.TabPage tabPageGrammar;
    private System.Windows.Forms.TabPage tabPageSpelling;
    private System.Windows.Forms.TabPage tabPageEnhancement;
    private System.Windows.Forms.TabPage tabPagePlagiarism;
    /// <summary>
    /// Docked to fill and in front of the tabs, so when visible it hides them.
    /// </summary>
    private System.Windows.Forms.Panel panelUpgrade;
    private Elvera.UI.UserControlTrial userControlTrial;
}
}
