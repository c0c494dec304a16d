/*
 * A WinForms user control that shows one mistake at a time from the current XMistakeList, with its
 * caption, replacements and explanation, and turns user actions into XCommand objects handed to
 * the PostCommand delegate. Navigation, selection and list events all lead into UpdateData, which
 * rebinds the displayed mistake, asks for it to be highlighted, re-evaluates the no-mistakes state
 * and recomputes which buttons are enabled. The fields _state, _displayedMistake and
 * _currentMistakeList, plus the visibility of the info and type-selection panels, are the shared
 * state these methods read and change. In grammar mode the user can browse in order or by type; by
 * type, an emptied list sends them back to a panel for choosing a mistake type. The host must
 * assign Mistakes, MistakeTypesList, PostCommand, ShowMessage and the tab delegates before the
 * user acts, because several paths invoke them directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elvera
{
    public partial class MistakeListControl : UserControl
    {
        /// <summary>
        /// The link label's own text doubles as the toggle state: RefreshExplanation compares it
        /// with _lessDetails to pick which description to show.
        /// </summary>
        private const string _moreDetails = "More details";
        private const string _lessDetails = "Less details";
        /// <summary>
        /// True while the type drop-down is closed; the drop-down button passes it to ShowDropDown,
        /// so each press opens a closed list and closes an open one.
        /// </summary>
        private bool _firstClick = true;
        /// <summary>
        /// Called when Next runs off an empty list, to move the host to the following tab.
        /// </summary>
        private MethodInvoker _goNextTab = null;
        private MethodInvoker _goPrevTab = null;
        private XMistakes _mistakes = null;
        private XMistakeTypesList _mistakeTypesList = null;
        private Action<string> _showMessage = null;
        private State _state = State.Checking;
        private XMistakeList _currentMistakeList = null;
        /// <summary>
        /// The mistake whose data is bound on screen. It can differ from
        /// _currentMistakeList.Current after the list changes underneath, and Next and Previous use
        /// that difference to resync before moving.
        /// </summary>
        private XMistake _displayedMistake = null;
        /// <summary>
        /// Set only while a review command is outstanding; it disables review, ignore and
        /// navigation in UpdateButtons.
        /// </summary>
        private bool _reviewing = false;
        /// <summary>
        /// The outermost ancestor of this control, found on the first RaiseHighlightMistake call
        /// and kept afterwards.
        /// </summary>
        private Control _topParent = null;
        private Action<XCommand> _postCommand = null;
        /// <summary>
        /// The field default does not run the ViewMode setter, so the panel visibility set there
        /// only applies once the property is assigned.
        /// </summary>
        private ViewModes _viewMode = ViewModes.Grammar;
        /// <summary>
        /// Run by the Undo button. The info message stores it, and a null value hides the button.
        /// </summary>
        private MethodInvoker _undoAction = null;
        private ReviewNeededDelegate _reviewNeeded = null;
        /// <summary>
        /// Cleared while code checks the by-type radio button itself, so its CheckedChanged handler
        /// does not open the type-selection panel.
        /// </summary>
        private bool _eventsEnabled = true;

        /// <summary>
        /// Checking means mistakes may still arrive, NoMistakes means checking has ended with none
        /// left, and ViewMistake means one is being shown.
        /// </summary>
        private enum State { Checking, NoMistakes, ViewMistake }

        /// <summary>
        /// The last-mistake list shares the big-list handler, so choosing a type from either one
        /// behaves the same. The closing UpdateNoMistakesMessage does nothing yet, because no
        /// current list has been set.
        /// </summary>
        public MistakeListControl()
        {
            InitializeComponent();
            linkLabelShowDetails.Text = _moreDetails;
            mistakeTypesControlByType.MistakeListSelected += new EventHandler<EventArgs<XMistakeList>>(mistakeTypesControlByType_MistakeListSelected);
            mistakeTypesControlBigList.MistakeListSelected += new EventHandler<EventArgs<XMistakeList>>(mistakeTypesControlBigList_MistakeListSelected);
            mistakeTypesControlLastMistake.MistakeListSelected += new EventHandler<EventArgs<XMistakeList>>(mistakeTypesControlBigList_MistakeListSelected);
            UpdateNoMistakesMessage();
        }

        public MethodInvoker GoNextTab { get { return _goNextTab; } set { _goNextTab = value; } }
        public MethodInvoker GoPrevTab { get { return _goPrevTab; } set { _goPrevTab = value; } }

        /// <summary>
        /// Leaving the selection and info panels before setting CurrentMistakeList makes the view
        /// panel visible when UpdateData runs. That matters because RaiseHighlightMistake posts
        /// nothing while the control is hidden.
        /// </summary>
        void mistakeTypesControlBigList_MistakeListSelected(object sender, EventArgs<XMistakeList> e)
        {
            panelSelectMistakeType.Visible = false;
            HideInfoMessage();
            panelViewMistake.Visible = true;
            CurrentMistakeList = e.Data;
        }

        /// <summary>
        /// Only read for the grammar, spelling and enhancement list counts and as the source for
        /// type selection.
        /// </summary>
        public XMistakes Mistakes
        {
            get { return _mistakes; }
            set { _mistakes = value; }
        }

        /// <summary>
        /// Assigning a non-null list subscribes to its found and deleted events. Those handlers
        /// marshal the work onto the UI thread.
        /// </summary>
        public XMistakeTypesList MistakeTypesList
        {
            get { return _mistakeTypesList; }
            set { _mistakeTypesList = value; 
                if (_mistakeTypesList != null)
                {
                    _mistakeTypesList.MistakeFound += new EventHandler<EventArgs<XMistake>>(MistakeFound);
                    _mistakeTypesList.MistakeDeleted += new EventHandler<EventArgs<XMistake>>(MistakeDeleted);
                }
            }
        }

        /// <summary>
        /// BeginInvoke queues OnMistakeDeleted on the control's UI thread, so the event may be
        /// raised from another thread. BeginInvoke needs the control's window handle to exist.
        /// </summary>
        private void MistakeDeleted(object sender, EventArgs<XMistake> e)
        {
            BeginInvoke(new Action<XMistake>(OnMistakeDeleted), e.Data);
        }

        public Action<string> ShowMessage
        {
            get { return _showMessage; }
            set { _showMessage = value; }
        }

        /// <summary>
        /// Only the button states are updated here; the deleted mistake stays displayed until the
        /// user navigates or UpdateData runs.
        /// </summary>
        private void OnMistakeDeleted(XMistake m)
        {
            if (m == _displayedMistake)
                ShowMessage("Mistake was corrected");

            UpdateButtons();
        }

        private void MistakeFound(object sender, EventArgs<XMistake> e)
        {
            BeginInvoke(new MethodInvoker(OnMistakeFound));
        }

        private void OnMistakeFound()
        {
            UpdateButtons();
            UpdateNoMistakesMessage();
        }

        /// <summary>
        /// Grammar mode tests the total grammar count, not the current list, because in by-type
        /// browsing the current list may be one emptied type while other types remain. With nothing
        /// left, the final message appears only once NoNewMistakesFound has set NoMistakes;
        /// otherwise the state falls back to Checking. When mistakes exist, the switch to
        /// ViewMistake happens before UpdateData, whose own call back into this method then finds
        /// ViewMistake and stops, so there is no recursion loop. In grammar mode _mistakes must be
        /// set.
        /// </summary>
        public void UpdateNoMistakesMessage()
        {
            if (_currentMistakeList != null)
            {
                if ((ViewMode != ViewModes.Grammar && _currentMistakeList.Count == 0) ||
                    (ViewMode == ViewModes.Grammar && _mistakes.GrammarMistakes.Count == 0))
                {
                    if (_state == State.NoMistakes)
                    {
                        if (ViewMode == ViewModes.Enhancement)
                        {
                            labelMistakeType.Text = "No suggestions";
                            buttonMistakeType.Text = "No suggestions";
                            ShowInfoMessage("All suggestions was applied or ignored.", null);
                        }
                        else
                        {
                            labelMistakeType.Text = "No mistakes";
                            buttonMistakeType.Text = "No mistakes";
                            ShowInfoMessage("All mistakes corrected or ignored.", null);
                        }
                    }
                    else
                    {
                        _state = State.Checking;
                        labelMistakeType.Text = "Checking...";
                        buttonMistakeType.Text = "Checking...";
                        ShowInfoMessage("Checking...", null);
                    }
                }
                else if (_state != State.ViewMistake)
                {
                    _state = State.ViewMistake;
                    HideInfoMessage();
                    UpdateData(SomeFocused());
                }
            }
        }

        /// <summary>
        /// The order matters. RefreshCurrent must run first so the highlight targets the new
        /// mistake, and UpdateButtons runs last because it reads the info-panel visibility and
        /// _state that the earlier steps change.
        /// </summary>
        public void UpdateData(bool scrollToView)
        {
            RefreshCurrent();
            RaiseHighlightMistake(scrollToView);
            UpdateNoMistakesMessage();
            UpdateButtons();
        }

        public void UpdateData()
        {
            UpdateData(SomeFocused());
        }

        /// <summary>
        /// A null list is stored but triggers no update, so the previously bound mistake stays on
        /// screen.
        /// </summary>
        public XMistakeList CurrentMistakeList 
        {
            get { return _currentMistakeList; }
            set 
            { 
                _currentMistakeList = value; 
                if (_currentMistakeList != null)
                    UpdateData(true);
            }
        }

        private XMistake CurrentMistake
        {
            get { return _currentMistakeList == null ? null : _currentMistakeList.Current; }
        }

        private bool ExplanationEmpty(string description)
        {
            return string.IsNullOrEmpty(description);
        }

        /// <summary>
        /// The panel shows in grammar mode, or in other modes only when forced, and never for the
        /// vocabulary class. With "Less details" the long text is preferred, otherwise the short
        /// one, and each falls back to the other when empty. For example, an empty short
        /// description with the link reading "More details" shows the long text.
        /// </summary>
        private void RefreshExplanation(bool forceShow)
        {
            panelExplanation.Visible = (_viewMode == ViewModes.Grammar || forceShow) &&
                    (_displayedMistake == null || _displayedMistake.MistakeClass.ToLower() != "vocabulary");
            if (_displayedMistake != null) 
            {
                if (linkLabelShowDetails.Text == _lessDetails)
                    if (!ExplanationEmpty(_displayedMistake.LongDescription))
                        browserDescription.ShowText(_displayedMistake.LongDescription);
                    else
                        browserDescription.ShowText(_displayedMistake.ShortDescription);
                else
                    if (!ExplanationEmpty(_displayedMistake.ShortDescription))
                        browserDescription.ShowText(_displayedMistake.ShortDescription);
                    else
                        browserDescription.ShowText(_displayedMistake.LongDescription);
            }
            else
                browserDescription.ShowText(null);
        }

        /// <summary>
        /// Nothing happens unless the current mistake changed, so repeated UpdateData calls do not
        /// rebind. Clearing _displayedMistake elsewhere forces a full refresh even when Current is
        /// the same object. In grammar mode, a vocabulary mistake switches the replacement labels
        /// to the "Original/replacements" wording.
        /// </summary>
        private void RefreshCurrent()
        {
            if (_displayedMistake != CurrentMistake)
            {
                _displayedMistake = CurrentMistake;
                if (CurrentMistake != null)
                {
                    bindingSourceMistake.DataSource = CurrentMistake;
                    buttonMistakeType.Text = CurrentMistake.MistakeClassTitle;
                    if (_viewMode != ViewModes.Grammar)
                        labelMistakeType.Text = CurrentMistake.MistakeClassTitle;
                    else
                        UpdateReplacementLabels(_displayedMistake.MistakeClass.ToLower() == "vocabulary");
                }

                // The binding source keeps its previous data source when there is no current
                // mistake, so the caption is cleared by hand.
                if (_displayedMistake == null)
                {
                    buttonMistakeType.Text = "Checking...";
                    labelMistakeType.Text = "Checking...";
                    textBoxCaption.Text = "";
                }

                RefreshExplanation(false);
                FillReplacementsList();
            }
        }

        /// <summary>
        /// First branch: when the info panel is up or the list moved without the display following,
        /// Previous only resyncs the display instead of moving. If the list is then empty, by-type
        /// grammar browsing with grammar mistakes left returns to type selection; otherwise the
        /// host goes to the previous tab. Otherwise it steps back, wraps to the last mistake when
        /// already at the start, and leaves the tab only when the list is empty.
        /// </summary>
        private void buttonPrevious_Click(object sender, EventArgs e)
        {
            try
            {
                HideInfoMessage();
                if (_currentMistakeList != null)
                {
                    if (panelInfoMessage.Visible || _currentMistakeList.Current != _displayedMistake) 
                    {
                        HideInfoMessage();
                        UpdateData(true);
                        if (_currentMistakeList.Count == 0)
                        {
                            if (ViewMode == ViewModes.Grammar && radioButtonByType.Checked && Mistakes.GrammarMistakes.Count > 0)
                                ShowSelectMistakeTypePanel(true);
                            else
                                GoPrevTab();
                        }
                    }
                    else if (_currentMistakeList.MovePrev())
                    {
                        UpdateData(true);
                    }
                    else if (_currentMistakeList.Count > 0)
                    {
                        _currentMistakeList.MoveToLast();
                        UpdateData(true);
                    }
                    else 
                    {
                        GoPrevTab();
                    }
                }
            }
            catch (Exception err)
            {
                XErrorManager.Instance.ShowError(err);
            }
        }

        /// <summary>
        /// Mirrors Previous. It resyncs first when the display is stale, wraps to the first mistake
        /// after the last, and calls GoNextTab, or reopens type selection in by-type grammar mode,
        /// once the list is empty.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            try
            {
                if (_currentMistakeList != null) 
                {
                    if (panelInfoMessage.Visible || _currentMistakeList.Current != _displayedMistake) 
                    {
                        HideInfoMessage();
                        UpdateData(true);
                        if (_currentMistakeList.Count == 0)
                        {
                            if (ViewMode == ViewModes.Grammar && radioButtonByType.Checked && Mistakes.GrammarMistakes.Count > 0)
                                ShowSelectMistakeTypePanel(true);
                            else
                                GoNextTab();
                        }
                    }
                    else if (_currentMistakeList.MoveNext()) 
                    {
                        UpdateData(true);
                    }
                    else if (_currentMistakeList.Count > 0)
                    {
                        _currentMistakeList.MoveToFirst();
                        UpdateData(true);
                    }
                    else { 
                        GoNextTab();
                    }
                }
            }
            catch (Exception err) 
            {
                XErrorManager.Instance.ShowError(err);
            }
        }

        private void buttonReviewChange_Click(object sender, EventArgs e)
        {
            if (_displayedMistake != null) 
            {
                try
                {
                    Cursor = Cursors.WaitCursor;
                    ShowInfoMessage("Reviewing mistakes...", null);
                    // While _reviewing is set, UpdateButtons disables review, ignore and
                    // navigation. It is cleared in ReviewFinished; if posting throws, the catch
                    // below clears it and the message as well as the cursor.
                    _reviewing = true;
                    UpdateButtons();
                    // ReviewFinished is attached as the callback; it resets the cursor, the
                    // message and _reviewing when the command's handler reports back.
                    XMistakeCommand c = new XMistakeCommand(_displayedMistake, Actions.ReviewMistake);
                    c.CallBack = ReviewFinished;
                    PostCommand(c);
                }
                catch (Exception err)
                {
                    Cursor = Cursors.Default;
                    HideInfoMessage();
                    _reviewing = false;
                    UpdateButtons();
                    XErrorManager.Instance.ShowError(err);
                }
            }
        }

        /// <summary>
        /// A mistake counts as handled by the review only if IsIgnored is true afterwards.
        /// Otherwise the user is told and the mistake is highlighted again, with scrolling.
        /// </summary>
        private void ReviewFinished(XMistake m)
        {
            if (!m.IsIgnored())
            {
                ShowMessage("Mistake was not corrected");
                RaiseHighlightMistake(true);
            }
            HideInfoMessage();
            _reviewing = false;
            UpdateButtons();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// True when, in by-type grammar browsing, the chosen type's list has been emptied. Callers
        /// use it to return to type selection and to keep Next and Previous usable.
        /// </summary>
        private bool LastGrammarMistakeIsCorrectedOrIgnored()
        {
            return ViewMode == ViewModes.Grammar && 
                   radioButtonByType.Checked && 
                   _currentMistakeList != null && 
                   _currentMistakeList.Count == 0;
        }

        /// <summary>
        /// Tabs run Grammar, Spelling, Enhancement, and leaving is only offered once the current
        /// list is empty. For example, in Spelling mode with an empty list and three enhancement
        /// mistakes this returns true; Enhancement never has a next tab.
        /// </summary>
        private bool CanGoNextTab()
        {
            if (_currentMistakeList != null && _currentMistakeList.Count == 0)
            {
                if (_viewMode == ViewModes.Grammar)
                    return _mistakes.SpellingMistakes.Count > 0 || _mistakes.EnhancementMistakes.Count > 0;
                if (_viewMode == ViewModes.Spelling)
                    return _mistakes.EnhancementMistakes.Count > 0;
            }
            return false;
        }

        /// <summary>
        /// The reverse direction: from Enhancement, any grammar or spelling mistakes allow going
        /// back, and from Spelling only grammar mistakes do. Grammar has no previous tab.
        /// </summary>
        private bool CanGoPrevTab()
        {
            if (_currentMistakeList != null && _currentMistakeList.Count == 0)
            {
                if (_viewMode == ViewModes.Enhancement)
                    return _mistakes.GrammarMistakes.Count > 0 || _mistakes.SpellingMistakes.Count > 0;
                if (_viewMode == ViewModes.Spelling)
                    return _mistakes.GrammarMistakes.Count > 0;
            }
            return false;
        }

        private void UpdateButtons()
        {
            try
            {
                // In grammar mode with a displayed mistake, the clickable drop-down button
                // replaces the plain label; the two are never visible together.
                labelMistakeType.Visible = ViewMode != ViewModes.Grammar || _displayedMistake == null;
                buttonMistakeType.Visible = ViewMode == ViewModes.Grammar && _displayedMistake != null;

                UpdateButtonReviewChange();
                buttonReviewChange.Text = _reviewing ? "..." : "Review";
                buttonIgnore.Enabled = _displayedMistake != null && !panelInfoMessage.Visible && !_reviewing;
                buttonIgnore.Text = "Ignore";
                buttonNext.Text = "Next";
                buttonPrevious.Text = "Previous";
                // Ignoring a whole type is offered only while a mistake is actually being viewed,
                // not while checking, finished, showing a message or reviewing.
                buttonIgnoreMistakesType.Enabled = _currentMistakeList != null &&
                                _currentMistakeList.Count > 0 && _state != State.NoMistakes &&
                                _state != State.Checking && !panelInfoMessage.Visible && !_reviewing;
                // Next is usable when there is a later mistake in a list of two or more, when a
                // stale display needs resyncing behind a message, when another tab can be reached,
                // or when a by-type list has been emptied. It is never usable during a review.
                buttonNext.Enabled = _currentMistakeList != null && 
                        (((_currentMistakeList.HaveNext && _currentMistakeList.Count > 1) ||
                        ((panelInfoMessage.Visible && _displayedMistake != _currentMistakeList.Current) ||
                        (CanGoNextTab() || LastGrammarMistakeIsCorrectedOrIgnored()))) && !_reviewing);
                // Because && binds tighter than ||, the null check guards only the HavePrev term;
                // CanGoPrevTab and LastGrammarMistakeIsCorrectedOrIgnored test for null
                // themselves.
                buttonPrevious.Enabled = (_currentMistakeList != null && (_currentMistakeList.HavePrev && _currentMistakeList.Count > 1) ||
                    (CanGoPrevTab() || LastGrammarMistakeIsCorrectedOrIgnored())) && !_reviewing;

                // The link is shown only when both descriptions exist, since with one empty, both
                // settings fall back to the same text.
                linkLabelShowDetails.Visible = _currentMistakeList != null && _displayedMistake != null &&
                                !ExplanationEmpty(_displayedMistake.LongDescription) &&
                                !ExplanationEmpty(_displayedMistake.ShortDescription);

                // Below 260 px the four columns are too narrow for captions, so only the images
                // remain. At the designer width of 318 the text is kept. SizeChanged calls this
                // method again on each resize.
                if (tableLayoutPanelButtons.Width < 260)
                {
                    buttonReviewChange.Text = "";
                    buttonIgnore.Text = "";
                    buttonNext.Text = "";
                    buttonPrevious.Text = "";
                }
            }
            catch (Exception err)
            {
                XErrorManager.Instance.ShowError(err);
            }
        }

        /// <summary>
        /// Called both from UpdateButtons and every 500 ms by the timer, because the ReviewNeeded
        /// answer can change without any event here. Enabled is written only when it differs.
        /// </summary>
        private void UpdateButtonReviewChange()
        {
            bool enableReview = _displayedMistake != null &&
                !_reviewing && !panelInfoMessage.Visible && _reviewNeeded != null && _reviewNeeded(_displayedMistake);
            if (buttonReviewChange.Enabled != enableReview) 
                buttonReviewChange.Enabled = enableReview;
        }

        /// <summary>
        /// A false result from Ignore is taken to mean the mistake is already corrected, so no
        /// command is posted and the user is told instead. Either way the view then moves on, to
        /// type selection or to the list's new current mistake.
        /// </summary>
        private void Ignore(XMistake m)
        {
           if (m != null)
           {
               if (m.Ignore())
               {
                   PostCommand(new XMistakeCommand(m, Actions.Ignore));
               }
               else 
               {
                   ShowMessage("Mistake was corrected.");
               }
               if (LastGrammarMistakeIsCorrectedOrIgnored())
               {
                   ShowSelectMistakeTypePanel(true);
               }
               else
               {
                   UpdateData(true);
               }
           }
        }
 
        private void buttonIgnore_Click(object sender, EventArgs e)
        {
            Ignore(_displayedMistake);
        }

        /// <summary>
        /// On becoming visible, it rebinds only if nothing is displayed yet; otherwise a button
        /// refresh is enough.
        /// </summary>
        private void MistakeListControl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
                if (_displayedMistake == null)
                    UpdateData(false);
                else 
                    UpdateButtons();
        }

        /// <summary>
        /// Used as the scrollToView flag: true if this control or any ancestor contains the focus.
        /// </summary>
        private bool SomeFocused()
        {
            for (Control c = this; c != null; c = c.Parent)
                if (c.ContainsFocus)
                    return true;
            return false;
        }

        public void RaiseHighlightMistake(bool scrollToView)
        {
            if (_topParent == null) 
            {
                _topParent = this.Parent;
                while (_topParent.Parent != null)
                    _topParent = _topParent.Parent;
            }
            // The screen Y of the Next button's top edge travels with the command, so the receiver
            // knows where this control's buttons sit on screen. Nothing is posted while hidden,
            // with no mistake, for an ignored mistake, or without a PostCommand delegate.
            if (Visible && _displayedMistake != null && !_displayedMistake.IsIgnored() && _postCommand != null)
            {
                int buttonTopInScreenCoords = buttonNext.PointToScreen(Point.Empty).Y;
                PostCommand(new XHighlightMistakeCommand(_displayedMistake, scrollToView, buttonTopInScreenCoords));
            }
        }

        public Action<XCommand> PostCommand
        {
            get { return _postCommand; }
            set { _postCommand = value; }
        }

        /// <summary>
        /// The ignore-by-type, review-order, explanation and caption panels are grammar-only.
        /// Enhancement mode uses the "Original/replacements" wording.
        /// </summary>
        public ViewModes ViewMode
        {
            get { return _viewMode; }
            set 
            { 
                _viewMode = value;
                panelIgnoreMistakesByType.Visible = _viewMode == ViewModes.Grammar;
                panelReviewMistakes.Visible = _viewMode == ViewModes.Grammar;
                panelExplanation.Visible = _viewMode == ViewModes.Grammar;
                panelCaption.Visible = _viewMode == ViewModes.Grammar;
                UpdateReplacementLabels(_viewMode == ViewModes.Enhancement);
            }
        }

        private void UpdateReplacementLabels(bool enhancementStyle)
        {
            if (enhancementStyle)
            {
                labelIncorrect.Text = "Original:";
                labelSuggestedCorrections.Text = "Suggested replacements (click to accept change):";
            }
            else
            {
                labelIncorrect.Text = "Incorrect:";
                labelSuggestedCorrections.Text = "Suggested corrections (click to accept change):";
            }
        }

        /// <summary>
        /// Each new button is moved to child index 0 and docked to the top. Later buttons dock
        /// after earlier ones, so the list keeps the array's order from top to bottom. Height is 4
        /// plus each button's height: three replacements give 94 px, which at the designer's top of
        /// 76 ends at 170, under the 400 px cap. Twelve replacements give 364 px, ending at 440, so
        /// the details panel is capped at 400 and the list scrolls in the remaining 324 px.
        /// </summary>
        private void FillReplacementsList()
        {
            panelReplacements.AutoScroll = false;
            panelReplacements.Controls.Clear();
            if (CurrentMistake != null)
            {
                string[] replacements = CurrentMistake.Replacements;
                if (replacements != null)
                {
                    int h = 4;
                    foreach (string r in replacements)
                    {
                        Button b = CreateReplacementButton(r);
                        panelReplacements.Controls.Add(b);
                        panelReplacements.Controls.SetChildIndex(b, 0);
                        b.Dock = DockStyle.Top;
                        h += b.Height;
                    }
                    panelReplacements.Height = h;                    
                    if (panelReplacements.Bottom > panelSpellingDetails.MaximumSize.Height)
                    {
                        panelReplacements.AutoScroll = true;
                        panelSpellingDetails.Height = panelSpellingDetails.MaximumSize.Height;
                        panelReplacements.Height = panelSpellingDetails.MaximumSize.Height - panelReplacements.Top;
                    }
                    else
                    {
                        panelSpellingDetails.Height = panelReplacements.Bottom;
                    }
                    panelSpellingDetails.Visible = true;
                }
                else
                {
                    // Without replacements in spelling or enhancement mode, the explanation is
                    // forced on so the mistake still has some text under it.
                    panelSpellingDetails.Visible = false;
                    if (_viewMode != ViewModes.Grammar)
                        RefreshExplanation(true);
                }
            }
        }

        /// <summary>
        /// The click handler reads the button's Text as the replacement, so AutoEllipsis only
        /// shortens what is drawn, not what is applied.
        /// </summary>
        private Button CreateReplacementButton(string replacement)
        {
            Button b = new Button();
            b.FlatStyle = FlatStyle.Flat;
            b.FlatAppearance.BorderSize = 0;
            b.FlatAppearance.MouseOverBackColor = SystemColors.GradientInactiveCaption;
            b.FlatAppearance.MouseDownBackColor = SystemColors.GradientActiveCaption;
            b.TextAlign = ContentAlignment.TopLeft;
            b.AutoEllipsis = true;
            b.Height = 30;
            b.Text = replacement;
            b.Cursor = Cursors.Hand;
            b.Click += new  EventHandler(ReplacementSelected);
            return b;
        }

        /// <summary>
        /// This is the entry point for actions that arrive from outside the control's own buttons.
        /// Replace does nothing when the replacement is null, and Navigate needs a current list.
        /// </summary>
        public void DoAction(XMistake m, Actions action, string replacement)
        {
            switch (action)
            {
                case Actions.Replace:
                    if (replacement != null)
                        ReplaceMistakeText(m, replacement);
                    break;
                case Actions.Ignore:
                    Ignore(m);
                    break;
                case Actions.IgnoreAll:
                    IgnoreAll(m);
                    break;
                case Actions.Navigate:
                    bool moved = _currentMistakeList.MoveTo(m);
                    // Checking by-order unchecks by-type, whose handler hides the selection panel
                    // and makes the whole grammar list current. The retry therefore searches every
                    // grammar mistake rather than one type.
                    if (!moved && radioButtonByType.Checked)
                    {
                        radioButtonByOrder.Checked = true;
                        Application.DoEvents();
                        moved = _currentMistakeList.MoveTo(m);
                    }
                    if (moved)
                    {
                        HideInfoMessage();
                        UpdateData(true);
                        Refresh();
                        Application.DoEvents();
                    }
                    break;
            }
        }

        private void ReplacementSelected(object sender, EventArgs e)
        {
            if (_displayedMistake != null)
            {
                ReplaceMistakeText(_displayedMistake, ((Button)sender).Text);
            }
        }

        /// <summary>
        /// Ignore marks the mistake before the Replace command is posted. If it returns false, the
        /// mistake is treated as already corrected and no command goes out. Any exception is
        /// wrapped with context before being shown.
        /// </summary>
        private void ReplaceMistakeText(XMistake m, string replacementText)
        {
            try
            {
                if (m.Ignore())
                {
                    XMistakeCommand mc = new XMistakeCommand(m, Actions.Replace);
                    mc.Replacement = replacementText;
                    PostCommand(mc);
                }
                else 
                {
                    ShowMessage("Mistake was corrected.");
                }
                if (LastGrammarMistakeIsCorrectedOrIgnored())
                {
                    ShowSelectMistakeTypePanel(true);
                }
                else
                {
                    UpdateData(true);
                }
            }
            catch (Exception e)
            {
                XErrorManager.Instance.ShowError(new Exception("Error while replacing mistake text", e));
            }
        }

        private void buttonIgnoreMistakesType_Click(object sender, EventArgs e)
        {
            if (_mistakes != null)
                IgnoreAll(_displayedMistake);
        }

        /// <summary>
        /// In by-type browsing the user returns to choosing a type. Otherwise clearing
        /// _displayedMistake forces RefreshCurrent to rebind, even if the list's current mistake is
        /// the same object.
        /// </summary>
        private void IgnoreAllFinished(XMistake m)
        {
            Cursor = Cursors.Default;
            HideInfoMessage();
            if (radioButtonByType.Checked)
                ShowSelectMistakeTypePanel(true);
            else
            {
                _displayedMistake = null;
                UpdateData(true);
            }
        }

        /// <summary>
        /// The info panel shown here keeps buttonIgnoreMistakesType disabled in later UpdateButtons
        /// calls until IgnoreAllFinished hides the panel. The cursor is reset there, or in the
        /// catch if posting fails.
        /// </summary>
        private void IgnoreAll(XMistake m)
        {
            if (m != null)
            {
                try
                {
                    Cursor = Cursors.WaitCursor;
                    ShowInfoMessage("Ignoring mistakes...", null, false);
                    buttonIgnoreMistakesType.Enabled = false;
                    XMistakeCommand c = new XMistakeCommand(m, Actions.IgnoreAll);
                    c.CallBack = IgnoreAllFinished;
                    PostCommand(c);
                }
                catch (Exception e)
                {
                    Cursor = Cursors.Default;
                    XErrorManager.Instance.ShowError(e);
                }
            }
        }

        /// <summary>
        /// This is the only place _state becomes NoMistakes. It happens only when nothing is
        /// displayed, and the UpdateNoMistakesMessage call that follows then shows the final "all
        /// corrected" text instead of "Checking...".
        /// </summary>
        public void NoNewMistakesFound()
        {
            if (_currentMistakeList != null)
            {
                if ((ViewMode != ViewModes.Grammar && _currentMistakeList.Count == 0) ||
                    (ViewMode == ViewModes.Grammar && _mistakes.GrammarMistakes.Count == 0))
                {
                    if (_displayedMistake == null && _state != State.NoMistakes)
                    {
                        _state = State.NoMistakes;
                        HideInfoMessage();
                        UpdateNoMistakesMessage();
                    }
                }
            }
        }
        
        private void buttonMistakeType_MouseDown(object sender, MouseEventArgs e)
        {
            ShowDropDown(_firstClick);
        }

        /// <summary>
        /// Events are suppressed while checking by-type so the big selection panel does not open
        /// over the list just chosen from the drop-down.
        /// </summary>
        void mistakeTypesControlByType_MistakeListSelected(object sender, EventArgs<XMistakeList> e)
        {
            HideInfoMessage();
            CurrentMistakeList = e.Data;
            ShowDropDown(false);
            _eventsEnabled = false;
            radioButtonByType.Checked = true;
            _eventsEnabled = true;
        }

        /// <summary>
        /// The designer starts this timer with its default interval. Each tick looks at the child
        /// under the mouse pointer, and the drop-down closes as soon as the pointer is off it.
        /// </summary>
        private void timerHideDropDown_Tick(object sender, EventArgs e)
        {
            Control lookChild = panelViewMistake.GetChildAtPoint(
                panelViewMistake.PointToClient(Cursor.Position));
            if (lookChild != panelDropDown)
            {
                ShowDropDown(false);
                timerHideDropDown.Stop();
            }
        }

        /// <summary>
        /// The open height is the button height plus 9 plus every row's height. With the designer's
        /// 37 px button and, say, five 20 px rows, that is 146. It is capped at the control height
        /// minus the panel top minus 20, which is 386 for the designer's 406 px control at top 0,
        /// and rows that do not fit scroll. Closing shrinks the panel back to the 38 px type row.
        /// </summary>
        private void ShowDropDown(bool show)
        {
            if (show)
            {
                _firstClick = false;
                panelDropDown.SuspendLayout();
                mistakeTypesControlByType.AutoScroll = false;
                mistakeTypesControlByType.MistakeTypesList = _mistakeTypesList;
                int h = buttonMistakeType.Height + 9;
                foreach (Control c in mistakeTypesControlByType.Controls)
                    h += c.Height;
                mistakeTypesControlByType.Visible = true;
                if (h > this.Height - panelDropDown.Top - 20)
                {
                    panelDropDown.Height = this.Height - panelDropDown.Top - 20;
                    mistakeTypesControlByType.AutoScroll = true;
                }
                else
                    panelDropDown.Height = h;
                panelDropDown.Padding = new Padding(2, 2, 7, 7);
                panelDropDown.ResumeLayout();
                panelDropDown.DropsShadow = true;
                timerHideDropDown.Start();
            }
            else
            {
                _firstClick = true;
                timerHideDropDown.Stop();
                panelDropDown.SuspendLayout();
                panelDropDown.Padding = new Padding(1, 1, 0, 0);
                panelDropDown.DropsShadow = false;
                mistakeTypesControlByType.Visible = false;
                panelDropDown.Height = panelMistakeType.Height;
                panelDropDown.ResumeLayout();
            }
        }

        private void panelSpellingDetails_MouseEnter(object sender, EventArgs e)
        {
            panelDetails.Focus();
        }

        private void radioButtonByType_CheckedChanged(object sender, EventArgs e)
        {
            if (_eventsEnabled)
            {
                if (radioButtonByType.Checked)
                    ShowSelectMistakeTypePanel(true);
                else
                {
                    HideInfoMessage();
                    ShowSelectMistakeTypePanel(false);
                }
            }
        }

        /// <summary>
        /// Opening clears the displayed mistake and fills the big list with the grammar types. In
        /// either direction, with by-order checked the whole grammar list becomes current, which
        /// triggers UpdateData. Nothing happens while Mistakes is unset.
        /// </summary>
        private void ShowSelectMistakeTypePanel(bool show)
        {
            if (_mistakes != null)
            {
                if (show)
                {
                    _displayedMistake = null;
                    mistakeTypesControlBigList.MistakeTypesList = _mistakes.GrammarMistakes;
                }
                panelViewMistake.Visible = !show;
                panelSelectMistakeType.Visible = show;
                if (radioButtonByOrder.Checked)
                    CurrentMistakeList = _mistakes.GrammarMistakes;
            }
        }

        private void tableLayoutPanelButtons_SizeChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void ShowInfoMessage(string message, MethodInvoker undoAction)
        {
            ShowInfoMessage(message, undoAction, false);
        }

        /// <summary>
        /// Refresh paints the message at once, before the caller goes on. All callers shown here
        /// pass no undo action, which hides the Undo button. The type list below the message needs
        /// Mistakes to be set.
        /// </summary>
        private void ShowInfoMessage(string message, MethodInvoker undoAction, bool showMistakeTypesSelection)
        {
            _undoAction = undoAction;
            buttonUndo.Visible = undoAction != null;
            textBoxInfoMessage.Text = message;
            panelInfoMessage.Visible = true;
            Refresh();
            if (showMistakeTypesSelection)
            {
                mistakeTypesControlLastMistake.MistakeTypesList = Mistakes.GrammarMistakes;
                panelMistakeTypesLastMistake.Visible = true;
            }
            else
                panelMistakeTypesLastMistake.Visible = false;
        }

        private void HideInfoMessage()
        {
            panelInfoMessage.Visible = false;
        }

        private void buttonUndo_Click(object sender, EventArgs e)
        {
            if (_undoAction != null)
                _undoAction();
        }

        private void textBoxInfoMessage_TextChanged(object sender, EventArgs e)
        {
            ResizeInfoMessageTopByText();
        }

        /// <summary>
        /// The text is measured at the box's width with unlimited height and word wrap, and 60 px
        /// is added. A message measuring 28 px tall, for example, makes the top panel 88 px.
        /// </summary>
        private void ResizeInfoMessageTopByText()
        {
            Size proposedSize = new Size(textBoxInfoMessage.ClientSize.Width, int.MaxValue);
            TextFormatFlags flags = TextFormatFlags.WordBreak;
            Size textSize = TextRenderer.MeasureText(textBoxInfoMessage.Text, textBoxInfoMessage.Font, proposedSize, flags);
            panelInfoMessageTop.Height = 60 + textSize.Height;
        }

        private void textBoxInfoMessage_Resize(object sender, EventArgs e)
        {
            ResizeInfoMessageTopByText();
        }

        /// <summary>
        /// Flipping the link text changes which description RefreshExplanation prefers; forcing it
        /// also shows the explanation outside grammar mode.
        /// </summary>
        private void linkLabelShowDetails_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (linkLabelShowDetails.Text == _moreDetails)
                linkLabelShowDetails.Text = _lessDetails;
            else
                linkLabelShowDetails.Text = _moreDetails;
            RefreshExplanation(true);
        }

        private void radioButtonByOrder_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void timerCheckReviewNeeded_Tick(object sender, EventArgs e)
        {
            UpdateButtonReviewChange();
        }

        /// <summary>
        /// While this is null the Review button stays disabled; otherwise it is asked about the
        /// displayed mistake on each check.
        /// </summary>
        public ReviewNeededDelegate ReviewNeeded
        {
            get { return _reviewNeeded; }
            set { _reviewNeeded = value; }
        }
    }
}
