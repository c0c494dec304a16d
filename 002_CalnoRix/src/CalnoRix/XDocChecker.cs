using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Elvera;
using Word = Microsoft.Office.Interop.Word;

namespace CalnoRix
{
    /// <summary>
    /// Checks one document and joins it to its check pane. The check runs on the checker's worker
    /// thread. Every step that touches Word runs on the UI thread: a timer takes one command a tick
    /// from the queue (an updater call handed over by the worker, or a command posted by the pane)
    /// and redraws the marks of one sentence. The worker waits until its updater call is done, so
    /// to the checker this class is the sentence updater.
    /// </summary>
    internal class XDocChecker : ISentenceUpdater, IDisposable
    {
        private Word.Document _doc;
        private MethodInvoker _buttonInvalidateNeeded;
        private Rectangle _windowBounds;
        private ISpellcheckUI _spellcheckUI;
        private SpellcheckControl _spellcheckControl;
        private XMarker _marker;
        private XSentenceUpdater _sentenceUpdater;
        private XSentencesChecker _checker;
        private XPlagiarisms _plagiarisms;
        private System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        private bool _disposed = false;
        private static bool _loggedIn = false;

        /// <summary>
        /// Guards the queue and the hand-over below. The worker posts one updater call at a time
        /// and waits until the UI thread has cleared _sentCommand.
        /// </summary>
        private XCommands _commands = new XCommands();
        private XSentenceUpdaterCommand _sentCommand = null;
        private Exception _sentError = null;
        private bool _checkStopped = true;

        /// <summary>
        /// A worker told to stop may still wait for the server. The check starts again only once
        /// it has ended, so two workers never walk the sentences at once.
        /// </summary>
        private Thread _stoppingThread = null;
        private bool _checkStarted = false;
        private bool _startPending = false;

        public event EventHandler DocClosed;

        public XDocChecker(Word.Document doc, MethodInvoker buttonInvalidateNeeded, string genre, Rectangle windowBounds, ISpellcheckUI spellcheckUI)
        {
            _doc = doc;
            _buttonInvalidateNeeded = buttonInvalidateNeeded;
            _windowBounds = windowBounds;
            _marker = new XMarker(doc);
            _sentenceUpdater = new XSentenceUpdater(doc, _marker);
            _checker = new XSentencesChecker(this, genre);
            _checker.NoNewMistakesFound += new EventHandler(_checker_NoNewMistakesFound);
            SpellcheckUI = spellcheckUI;
            ((Word.DocumentEvents2_Event)_doc).Close += new Word.DocumentEvents2_CloseEventHandler(Close);
            _timer.Interval = Properties.Settings.Default.WordInteractionInterval;
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Start();
        }

        public Word.Document Doc
        {
            get { return _doc; }
        }

        public Rectangle WindowBounds
        {
            get { return _windowBounds; }
            set { _windowBounds = value; }
        }

        public ISpellcheckUI SpellcheckUI
        {
            get { return _spellcheckUI; }
            set
            {
                _spellcheckUI = value;
                if (_spellcheckUI != null)
                {
                    _spellcheckUI.VisibilityChanged += new EventHandler(_spellcheckUI_VisibilityChanged);
                    JoinSpellcheckControl(_spellcheckUI.SpellcheckControl);
                }
            }
        }

        /// <summary>
        /// Hands the pane the checker's mistakes and every callback it calls the document through.
        /// </summary>
        private void JoinSpellcheckControl(SpellcheckControl control)
        {
            _spellcheckControl = control;
            control.Checker = _checker;
            control.MarkMistakes = MarkMistakes;
            control.ReviewNeeded = ReviewNeeded;
            control.ShowMessage = ShowMessage;
            control.Recheck = RecheckAll;
            control.SetPostCommand(PostCommand);
            control.SetPostPlagiarismCommand(PostCommand);
            control.SetShowPlagiarism(ShowPlagiarism);
            control.SetGetDocText(GetDocText);
            control.Mistakes = _checker.Mistakes;
        }

        private void _spellcheckUI_VisibilityChanged(object sender, EventArgs e)
        {
            if (_buttonInvalidateNeeded != null)
            {
                _buttonInvalidateNeeded();
            }
        }

        public bool SpellcheckUIVisible
        {
            get { return _spellcheckUI != null && _spellcheckUI.InstanceVisible; }
        }

        /// <summary>
        /// The check starts when the pane is first shown and goes on while it is hidden. Hiding the
        /// pane takes the marks off the document (the pane then marks no list). In free mode the
        /// pane shows the upgrade panel and no check starts; the mode is read at each showing.
        /// </summary>
        public void ShowHideSpellcheckUI(bool show)
        {
            if (show && !_loggedIn)
            {
                // The first check of a session logs in first: the proxy step, the update check,
                // then the saved account, or login or register on first use.
                XCore.Login(delegate { _loggedIn = true; ShowHideSpellcheckUI(true); }, _buttonInvalidateNeeded);
                return;
            }
            if (_spellcheckUI != null)
            {
                _spellcheckUI.InstanceVisible = show;
                if (show && !_checkStarted && XCore.TrialMode == TrialMode.NotTrial)
                {
                    _checkStarted = true;
                    _startPending = true;
                }
            }
        }

        public void RefreshSpellcheckUI()
        {
            if (_spellcheckUI != null)
            {
                _spellcheckUI.Refresh();
            }
        }

        public void RestoreFormattingInSelection(Word.Selection sel)
        {
            _marker.SelectedRange = sel.Range;
            _marker.RestoreFormattingInSelection();
        }

        /// <summary>
        /// The mistakes listed in the pane whose text touches the range, for the context menu.
        /// </summary>
        public List<XMistake> FindMistakes(Word.Range range)
        {
            List<XMistake> result = new List<XMistake>();
            int start = range.Start;
            int end = range.End;
            foreach (XMistake m in _checker.Mistakes)
            {
                Word.Range r = XMistakeTag.GetRange(m);
                if (r != null && r.Start <= end && r.End >= start)
                {
                    result.Add(m);
                }
            }
            return result;
        }

        /// <summary>
        /// Context menu actions go through the pane, as if chosen there. ShowCard opens the pane on
        /// the mistake.
        /// </summary>
        public void DoAction(XMistake m, Actions action, string replacement)
        {
            Elvera.Actions paneAction;
            switch (action)
            {
                case Actions.Replace:
                    paneAction = Elvera.Actions.Replace;
                    break;
                case Actions.Ignore:
                    paneAction = Elvera.Actions.Ignore;
                    break;
                case Actions.IgnoreAll:
                    paneAction = Elvera.Actions.IgnoreAll;
                    break;
                case Actions.ShowCard:
                    ShowHideSpellcheckUI(true);
                    paneAction = Elvera.Actions.Navigate;
                    break;
                default:
                    return;
            }
            if (_spellcheckControl != null)
            {
                _spellcheckControl.DoAction(m, paneAction, replacement);
            }
        }

        /// <summary>
        /// Raises DocClosed when the document closes, or the Outlook inspector holding it.
        /// </summary>
        internal void Close()
        {
            if (!_disposed && DocClosed != null)
            {
                DocClosed(this, EventArgs.Empty);
            }
        }

        #region Pane callbacks

        private void PostCommand(XCommand command)
        {
            lock (_commands)
            {
                _commands.AddLast(command);
            }
        }

        private void MarkMistakes(XMistakeTypesList mistakeTypesList)
        {
            _marker.CurrentTypesList = mistakeTypesList;
        }

        private void ShowPlagiarism(LinkedList<XPlagiarism> plagiarisms)
        {
            if (plagiarisms != _marker.Plagiarisms)
            {
                _marker.UnmarkPlagiarism();
                _marker.Plagiarisms = plagiarisms;
            }
        }

        /// <summary>
        /// Review is offered once the document's text of the mistake differs from what was checked.
        /// </summary>
        private bool ReviewNeeded(XMistake m)
        {
            XMistakeTag tag = (XMistakeTag)m.Tag;
            return tag != null && tag.Text != m.TextContainingMistake;
        }

        private void ShowMessage(string message)
        {
            FormInfoMessage.ShowMessage(message, null, _windowBounds);
        }

        /// <summary>
        /// The running check sends every sentence to the server again on its next pass.
        /// </summary>
        private void RecheckAll()
        {
            _checker.Sentences.Apply(delegate(XSentence s) { s.CheckNeeded = true; });
        }

        private Word.Range MainStory
        {
            get
            {
                foreach (Word.Range r in _doc.StoryRanges)
                {
                    if (r.StoryType == Word.WdStoryType.wdMainTextStory)
                    {
                        return r;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The main text up to the given number of pages (1800 characters a page).
        /// </summary>
        private string GetDocText(int pagesCount)
        {
            string text = MainStory.Text ?? "";
            return text.Length > pagesCount * 1800 ? text.Substring(0, pagesCount * 1800) : text;
        }

        private void _checker_NoNewMistakesFound(object sender, EventArgs e)
        {
            SpellcheckControl control = _spellcheckControl;
            if (control != null && control.IsHandleCreated)
            {
                control.BeginInvoke(new MethodInvoker(control.NoNewMistakesFound));
            }
        }

        #endregion

        #region Worker side: ISentenceUpdater

        /// <summary>
        /// Runs on the worker: queues the call and waits until the UI thread has done it. A stopped
        /// check does nothing and returns the command's defaults.
        /// </summary>
        private void Send(XSentenceUpdaterCommand command)
        {
            Exception error;
            lock (_commands)
            {
                if (_checkStopped)
                {
                    return;
                }
                _sentCommand = command;
                _sentError = null;
                _commands.AddLast(command);
                while (_sentCommand == command)
                {
                    Monitor.Wait(_commands);
                }
                error = _sentError;
            }
            if (error != null)
            {
                throw new Exception("Error while reading the document", error);
            }
        }

        XSentence ISentenceUpdater.GetFirstSentence(int storyTypeIndex, XSentenceList sentenceList)
        {
            XSentenceUpdaterCommand c = new XSentenceUpdaterCommand(Elvera.Actions.GetFirst);
            c.StoryTypeIndex = storyTypeIndex;
            c.SentenceList = sentenceList;
            Send(c);
            return c.Sentence;
        }

        void ISentenceUpdater.UpdateMistakes(XSentence s, List<XMistake> newMistakes, XMistakes mistakes)
        {
            XSentenceUpdaterCommand c = new XSentenceUpdaterCommand(Elvera.Actions.UpdateMistakes);
            c.Sentence = s;
            c.MistakeList = newMistakes;
            Send(c);
        }

        XSentence ISentenceUpdater.GetNext(XSentenceList sentenceList)
        {
            XSentenceUpdaterCommand c = new XSentenceUpdaterCommand(Elvera.Actions.GetNext);
            c.SentenceList = sentenceList;
            Send(c);
            return c.Sentence;
        }

        int ISentenceUpdater.GetNextStoryIndex(int storyTypeIndex)
        {
            XSentenceUpdaterCommand c = new XSentenceUpdaterCommand(Elvera.Actions.MoveToNextStory);
            c.StoryTypeIndex = storyTypeIndex;
            Send(c);
            return c.StoryTypeIndex;
        }

        void ISentenceUpdater.StopCheck()
        {
            _sentenceUpdater.StopCheck();
        }

        #endregion

        #region UI side

        private bool WorkerGone
        {
            get { return _stoppingThread == null || !_stoppingThread.IsAlive; }
        }

        /// <summary>
        /// Stops the worker, letting go of the call it may wait for, so that Join returns at once
        /// unless the worker is waiting for the server.
        /// </summary>
        private void StopCheck()
        {
            Thread worker = _checker._checkThread;
            _checker.StopCheckAsync();
            lock (_commands)
            {
                _checkStopped = true;
                _sentCommand = null;
                Monitor.PulseAll(_commands);
            }
            _checker.Join();
            if (worker != null)
            {
                _stoppingThread = worker;
            }
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (_startPending && WorkerGone)
                {
                    _startPending = false;
                    _stoppingThread = null;
                    lock (_commands)
                    {
                        _checkStopped = false;
                    }
                    _checker.StartCheckAsync(this);
                }

                XCommand command;
                lock (_commands)
                {
                    command = _commands.NextCommand();
                }
                if (command != null)
                {
                    Execute(command);
                }

                _marker.MarkMistakes();
            }
            catch (Exception ex)
            {
                XErrorManager.Instance.ShowError(ex);
            }
        }

        private void Execute(XCommand command)
        {
            if (command is XSentenceUpdaterCommand)
            {
                ExecuteForWorker((XSentenceUpdaterCommand)command);
                return;
            }
            if (command is XPlagiarismAnswerCommand)
            {
                ShowPlagiarismAnswer((XPlagiarismAnswerCommand)command);
                return;
            }

            XMistakeCommand mistakeCommand = command as XMistakeCommand;
            switch (command.Action)
            {
                case Elvera.Actions.Replace:
                    Replace(mistakeCommand.Mistake, mistakeCommand.Replacement);
                    break;
                case Elvera.Actions.Ignore:
                    // The pane has taken the mistake off its list already; the marker heard of it
                    // and redraws the sentence.
                    break;
                case Elvera.Actions.IgnoreAll:
                    _marker.RefreshMistakeSentences(mistakeCommand.Mistake.IgnoreAllMistakesOfSameType());
                    CallBack(mistakeCommand);
                    break;
                case Elvera.Actions.ReviewMistake:
                    if (!Recheck(mistakeCommand.Mistake.Sentence))
                    {
                        // Tried again once the stopped worker has ended.
                        lock (_commands)
                        {
                            _commands.AddFirst(command);
                        }
                        return;
                    }
                    CallBack(mistakeCommand);
                    break;
                case Elvera.Actions.HighlightMistake:
                    // A mistake replaced or ignored since the command was posted stays untinted.
                    XHighlightMistakeCommand highlight = (XHighlightMistakeCommand)command;
                    if (!highlight.Mistake.IsIgnored())
                    {
                        _marker.HighlightMistake(highlight.Mistake, highlight.ScrollToView, highlight.YToScroll);
                    }
                    break;
                case Elvera.Actions.CheckPlagiarism:
                    CheckPlagiarism((XPlagiarismCommand)command);
                    break;
                case Elvera.Actions.HighlightPlagiarism:
                    XHighlightPlagiarismCommand highlightPlagiarism = (XHighlightPlagiarismCommand)command;
                    _marker.HighlightPlagiarism(highlightPlagiarism.Plagiarism, highlightPlagiarism.YToScroll);
                    break;
            }
        }

        private static void CallBack(XMistakeCommand command)
        {
            if (command.CallBack != null)
            {
                command.CallBack(command.Mistake);
            }
        }

        /// <summary>
        /// Does the worker's call through the Word-side updater. A call left from a stopped check
        /// is dropped. The worker is let go whatever happens, and gets any error back.
        /// </summary>
        private void ExecuteForWorker(XSentenceUpdaterCommand c)
        {
            lock (_commands)
            {
                if (c != _sentCommand)
                {
                    return;
                }
            }
            Exception error = null;
            try
            {
                switch (c.Action)
                {
                    case Elvera.Actions.GetFirst:
                        c.Sentence = _sentenceUpdater.GetFirstSentence(c.StoryTypeIndex, c.SentenceList);
                        break;
                    case Elvera.Actions.UpdateMistakes:
                        _sentenceUpdater.UpdateMistakes(c.Sentence, c.MistakeList, _checker.Mistakes);
                        break;
                    case Elvera.Actions.GetNext:
                        c.Sentence = _sentenceUpdater.GetNext(c.SentenceList);
                        break;
                    case Elvera.Actions.MoveToNextStory:
                        c.StoryTypeIndex = _sentenceUpdater.GetNextStoryIndex(c.StoryTypeIndex);
                        break;
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            finally
            {
                lock (_commands)
                {
                    if (c == _sentCommand)
                    {
                        _sentError = error;
                        _sentCommand = null;
                        Monitor.PulseAll(_commands);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the sentences around s on the UI thread, with the worker stopped, and has the
        /// check go on afterwards. False while a stopped worker has not ended yet.
        /// </summary>
        private bool Recheck(XSentence s)
        {
            StopCheck();
            if (!WorkerGone)
            {
                return false;
            }
            _checker.Recheck(s, _sentenceUpdater);
            _startPending = true;
            return true;
        }

        /// <summary>
        /// The marks and the tint come off first, so the new text does not take them.
        /// </summary>
        private void SetText(XMistake m, Word.Range r, string text)
        {
            _marker.RemoveHighlight();
            _marker.RestoreFormattingAndRemove(m.Sentence);
            int start = r.Start;
            r.Text = text;
            r.SetRange(start, start + text.Length);
        }

        /// <summary>
        /// The mistake's range gets the new text and the sentences around are checked again. The message's Undo puts the old text back the same way.
        /// </summary>
        private void Replace(XMistake m, string replacement)
        {
            Word.Range r = XMistakeTag.GetRange(m);
            if (r == null || replacement == null)
            {
                return;
            }
            string oldText = r.Text;
            SetText(m, r, replacement);
            PostCommand(new XMistakeCommand(m, Elvera.Actions.ReviewMistake));

            FormInfoMessage.ShowMessage("\"" + oldText + "\" was replaced with \"" + replacement + "\".", delegate
            {
                SetText(m, r, oldText);
                m.UndoIgnore();
                PostCommand(new XMistakeCommand(m, Elvera.Actions.ReviewMistake));
            }, _windowBounds);
        }

        /// <summary>
        /// Posted by a plagiarism check when its answer comes, so the matches are placed in the
        /// document on the UI thread.
        /// </summary>
        private class XPlagiarismAnswerCommand : XCommand
        {
            public XPlagiarismCommand Request;
            public XPlagiarisms Answer;

            public XPlagiarismAnswerCommand(XPlagiarismCommand request, XPlagiarisms answer)
                : base(Elvera.Actions.CheckPlagiarism)
            {
                Request = request;
                Answer = answer;
            }
        }

        /// <summary>
        /// Sends the main text to the plagiarism check; only the last check started counts.
        /// </summary>
        private void CheckPlagiarism(XPlagiarismCommand command)
        {
            if (_plagiarisms != null)
            {
                _plagiarisms.StopCheck();
            }
            _plagiarisms = XPlagiarisms.StartCheck(MainStory.Text, delegate(XPlagiarisms answer)
            {
                PostCommand(new XPlagiarismAnswerCommand(command, answer));
            });
        }

        /// <summary>
        /// Fills the pane's list with the matches, each tagged with its range in the document, and
        /// calls back with the percentage. A failed, stopped or outdated check calls back with -1.
        /// </summary>
        private void ShowPlagiarismAnswer(XPlagiarismAnswerCommand command)
        {
            XPlagiarisms answer = command.Answer;
            int percent = -1;
            if (answer.CheckResult == PlagiarismCheckResult.Checked)
            {
                Word.Range story = MainStory;
                if (!answer.CheckForTextChange(story.Text))
                {
                    foreach (XPlagiarism p in answer)
                    {
                        Word.Range r = XUtilities.GetRange(story, p.Start, p.End);
                        p.MistakeTag = new XMistakeTag(r);
                        p.SentenceTag = new XSentenceTag(null, r.Duplicate);
                        command.Request.Plagiarisms.AddLast(p);
                    }
                    percent = answer.PlagiarismPercent;
                }
            }
            if (command.Request.PlagiarismCheckedCallback != null)
            {
                command.Request.PlagiarismCheckedCallback(percent);
            }
        }

        #endregion

        /// <summary>
        /// Stops the check and gives the document its own formatting back before the pane goes.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                _timer.Stop();
                ((Word.DocumentEvents2_Event)_doc).Close -= new Word.DocumentEvents2_CloseEventHandler(Close);
                StopCheck();
                _checker.NoNewMistakesFound -= new EventHandler(_checker_NoNewMistakesFound);
                if (_plagiarisms != null)
                {
                    _plagiarisms.StopCheck();
                }
                _marker.CurrentTypesList = null;
                if (_spellcheckUI != null)
                {
                    _spellcheckUI.VisibilityChanged -= new EventHandler(_spellcheckUI_VisibilityChanged);
                    _spellcheckUI.Dispose();
                    _spellcheckUI = null;
                }
                _spellcheckControl = null;
                _timer.Dispose();
            }
        }
    }
}
