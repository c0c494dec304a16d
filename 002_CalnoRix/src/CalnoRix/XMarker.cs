/*
 * Keeps a queue of document sentences whose mistake underlines must be redrawn, and draws them one
 * sentence per MarkMistakes call. Setting CurrentTypesList clears every mark, subscribes to the
 * list's found and deleted events, and queues each sentence that has a mistake; those events then
 * move the affected sentence to the front. Sentences overlapping the user's selection are not
 * drawn: RefreshSentenceMarks requeues them, and RestoreFormattingInSelection takes down marks
 * there and puts them back once the selection has moved. Changes to the queue and the
 * marked-sentence list happen under _mistakesMarkLock. The class also keeps one highlighted
 * mistake and a list of plagiarism marks.
 */
using System;
using System.Collections.Generic;

using Microsoft.Office.Interop.Word;

using Elvera;

namespace CalnoRix
{
    class XMarker
    {
        private Document _doc;
        /// <summary>
        /// Work queue for MarkMistakes; the front entry is processed next, and PostToRefreshFirst
        /// moves urgent sentences there.
        /// </summary>
        private LinkedList<XSentence> _sentencesToRefresh = new LinkedList<XSentence>();

        private XMistakeTypesList _currentTypesList;
        /// <summary>
        /// Switching lists fully repaints: old handlers are detached, old marks removed, then every
        /// sentence of the new list is queued.
        /// </summary>
        public XMistakeTypesList CurrentTypesList
        {
            get 
            {
                return _currentTypesList;
            }
            set 
            {
                lock (_mistakesMarkLock)
                {
                    if (_currentTypesList != null)
                    {
                        _currentTypesList.MistakeDeleted -= new EventHandler<EventArgs<XMistake>>(_currentTypesList_MistakeDeleted);
                        _currentTypesList.MistakeFound -= new EventHandler<EventArgs<XMistake>>(_currentTypesList_MistakeFound);
                    }

                    // Must run before the field is replaced: ClearMarks restores the marked
                    // sentences only while _currentTypesList is non-null, so setting null still
                    // removes the old marks.
                    ClearMarks();

                    _currentTypesList = value;

                    if (_currentTypesList != null)
                    {
                        _currentTypesList.MistakeDeleted += new EventHandler<EventArgs<XMistake>>(_currentTypesList_MistakeDeleted);
                        _currentTypesList.MistakeFound += new EventHandler<EventArgs<XMistake>>(_currentTypesList_MistakeFound);

                        // The current mistake's sentence goes first so it is redrawn before any
                        // other.
                        if (_currentTypesList.Current != null && _currentTypesList.Current.Sentence != null)
                        {
                            _sentencesToRefresh.AddFirst(_currentTypesList.Current.Sentence);
                        }

                        // The queue was just emptied by ClearMarks, so the Contains check leaves
                        // each sentence in it at most once.
                        foreach (XMistake m in _currentTypesList)
                        {
                            if (m.Sentence != null && !_sentencesToRefresh.Contains(m.Sentence))
                            {
                                _sentencesToRefresh.AddLast(m.Sentence);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tags whose sentences carry mistake marks now, kept sorted by range start; neighbours
        /// from it are passed to every restore call.
        /// </summary>
        private XSentenceTags _markedSentences = new XSentenceTags();

        /// <summary>
        /// Monitor locks are reentrant, so the nested locking in MarkMistakes →
        /// RefreshSentenceMarks → RestoreFormatting does not deadlock.
        /// </summary>
        private Object _mistakesMarkLock = new Object();

        public XMarker(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// ContinueMark: one sentence drawn and more are queued. ContinueMarkDeferred: the front
        /// sentence could not be drawn now. NoSentencesToMark: queue empty, no list set, or an
        /// error.
        /// </summary>
        public enum MarkMistakesResult
        {
            ContinueMark,
            ContinueMarkDeferred,
            NoSentencesToMark
        }

        /// <summary>
        /// Example: queue [A, B], neither in the selection. First call draws A,
        /// RefreshSentenceMarks removes it, Count is 1 → ContinueMark. Second call draws B, Count
        /// is 0 → NoSentencesToMark. Had B overlapped the selection, it would be removed and
        /// appended again, giving ContinueMarkDeferred with the queue still [B].
        /// </summary>
        public MarkMistakesResult MarkMistakes()
        {
            try
            {
                if (_currentTypesList != null)
                {
                    XSentence sentence = null;
                    lock (_mistakesMarkLock)
                    {
                        if (_sentencesToRefresh.First != null)
                        {
                            sentence = _sentencesToRefresh.First.Value;

                            if (sentence != null)
                            {
                                if (RefreshSentenceMarks(sentence))
                                {
                                    return (_sentencesToRefresh.Count > 0) ?
                                        MarkMistakesResult.ContinueMark : MarkMistakesResult.NoSentencesToMark;
                                }
                                else
                                {
                                    return MarkMistakesResult.ContinueMarkDeferred;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are reported and the caller is told to stop.
                XErrorManager.Instance.ShowError(new Exception("Error marking mistakes", ex));
            }

            return MarkMistakesResult.NoSentencesToMark;
        }

        /// <summary>
        /// A deleted mistake loses its highlight if it had one, and its sentence is moved to the
        /// front so its underline is taken off on the next pass.
        /// </summary>
        private void _currentTypesList_MistakeDeleted(object sender, EventArgs<XMistake> e)
        {
            lock(_mistakesMarkLock)
            {
                if (_highlightedMistakeTag == e.Data.Tag)
                {
                    RemoveHighlight();
                }

                if (_tmpHighlightedMistakeTag == e.Data.Tag)
                {
                    _tmpHighlightedMistakeTag = null;
                }

                if (_currentTypesList != null && e.Data.Sentence != null)
                {
                    PostToRefreshFirst(e.Data.Sentence);
                }
            }
        }

        /// <summary>
        /// Only mistakes of the list's own category queue their sentence; others are ignored.
        /// </summary>
        private void _currentTypesList_MistakeFound(object sender, EventArgs<XMistake> e)
        {
            lock(_mistakesMarkLock)
            {
                if (_currentTypesList != null && e.Data.Category == _currentTypesList.MistakeCategory && e.Data.Sentence != null)
                {
                    PostToRefreshFirst(e.Data.Sentence);
                }
            }
        }

        /// <summary>
        /// Neighbours are looked up from the marked list, then the tag's marks are restored and it
        /// leaves the list. An unmarked tag only gets CleanCreepedFormatting with the same
        /// neighbours.
        /// </summary>
        private void RestoreFormatting(XSentenceTag st)
        {
            XSentenceTag left, right;

            _markedSentences.GetLeftAndRight(st, out left, out right);
            
            if (st.MarkState == MarkStates.Marked)
            {
                st.RestoreMarkFormatting(left, right);
                _markedSentences.Remove(st);
            }
            else
            {
                st.CleanCreepedFormatting(left, right);
            }
        }

        /// <summary>
        /// A sentence whose Tag is not an XSentenceTag is left untouched, queue entry included.
        /// </summary>
        public void RestoreFormattingAndRemove(XSentence s)
        {
            XSentenceTag st = s.Tag as XSentenceTag;

            if (st != null)
            {
                lock (_mistakesMarkLock)
                {
                    RestoreFormatting(st);

                    _sentencesToRefresh.Remove(s);
                }
            }
        }

        /// <summary>
        /// Returns true only when the sentence was redrawn; false for no list, a non-XSentenceTag
        /// tag, or a deferred sentence. Old marks are always removed before new ones are drawn.
        /// </summary>
        public bool RefreshSentenceMarks(XSentence s)
        {
            bool refreshed = false;

            if (_currentTypesList != null)
            {
                lock (_mistakesMarkLock)
                {
                    // The queued entry goes first, also for a sentence whose Tag is not an
                    // XSentenceTag, so it cannot block the queue forever.
                    _sentencesToRefresh.Remove(s);
                    XSentenceTag st = s.Tag as XSentenceTag;
                    if (st != null)
                    {
                        RestoreFormatting(st);

                        if (!_restoringFormatting && !IntersectsWithSelection(st.Range)) //- in case selection is changed while we are working
                        {
                            // The tag joins the sorted marked list only when MarkMistakes reports
                            // marks, so ClearMarks and the selection restore later see exactly the
                            // drawn sentences.
                            if (st.MarkMistakes(_currentTypesList.MistakeCategory))
                            {
                                _markedSentences.Add(st); //-because now it should be marked
                            }
                            refreshed = true;
                        }
                        else
                        {
                            // The old entry is gone, so the deferred sentence is queued once, at
                            // the back.
                            _sentencesToRefresh.AddLast(st.Sentence); //- asifn to be refreshed next
                        }
                    }
                }
            }

            return refreshed;
        }

        /// <summary>
        /// Draws each distinct sentence of the given mistakes at once instead of queueing it; the
        /// highlight is dropped first if any of these mistakes holds it.
        /// </summary>
        public void RefreshMistakeSentences(List<XMistake> mistakes)
        {
            lock (_mistakesMarkLock)
            {
                List<XSentence> sentences = new List<XSentence>(mistakes.Count);

                foreach (XMistake m in mistakes)
                {
                    XMistakeTag tag = (XMistakeTag)m.Tag;
                    if (tag.Highlighted)
                    {
                        RemoveHighlight();
                    }

                    if (m.Sentence != null && !sentences.Contains(m.Sentence))
                    {
                        sentences.Add(m.Sentence);
                    }
                }

                foreach (XSentence s in sentences)
                {
                    RefreshSentenceMarks(s);
                }
            }
        }

        /// <summary>
        /// Remove before AddFirst moves an existing entry to the front instead of adding a second
        /// one.
        /// </summary>
        public void PostToRefreshFirst(XSentence s)
        {
            lock (_mistakesMarkLock)
            {
                _sentencesToRefresh.Remove(s);
                _sentencesToRefresh.AddFirst(s);
            }
        }

        /// <summary>
        /// The XLogger messages trace how far the clearing got.
        /// </summary>
        private void ClearMarks()
        {
            lock (_mistakesMarkLock)
            {
                XLogger.LogMessage("ClearMarks1");
                _sentencesToRefresh.Clear();

                if (_currentTypesList != null)
                {
                    // Each tag is restored with its neighbours: left is the previous node's tag,
                    // right the next one, null at either end.
                    LinkedListNode<XSentenceTag> current = _markedSentences.First;
                    XSentenceTag left = null;
                    XSentenceTag right = null;
                    while (current != null)
                    {
                        right = current.Next == null ? null : current.Next.Value;

                        current.Value.RestoreMarkFormatting(left, right);

                        left = current.Value;
                        current = current.Next;
                    }

                    _markedSentences.Clear();
                }

                XLogger.LogMessage("ClearMarks2");
                RemoveHighlight();
                XLogger.LogMessage("ClearMarks3");
                UnmarkPlagiarism();
                XLogger.LogMessage("ClearMarks4");
            }
        }

        /// <summary>
        /// Plagiarism highlights always scroll into view.
        /// </summary>
        public void HighlightPlagiarism(XPlagiarism p, int yToScroll)
        {
            XMistakeTag tag = (XMistakeTag)p.MistakeTag;
            HighlightMistakeTag(tag, true, yToScroll);
        }

        public void HighlightMistake(XMistake m, bool scrollToView, int yToScroll)
        {
            XMistakeTag tag = (XMistakeTag)m.Tag;
            if (tag != null)
            {
                HighlightMistakeTag(tag, scrollToView, yToScroll);
            }
        }

        /// <summary>
        /// Only main-text ranges are scrolled; any failure is ignored and leaves the view as it is.
        /// </summary>
        private void ScrollToRange(Range r, int yToScroll)
        {
            if (r != null && r.StoryType == WdStoryType.wdMainTextStory)
            {
                try
                {
                    Window w = _doc.ActiveWindow;
                    if (w != null)
                    {
                        int left, top, width, height;
                        w.GetPoint(out left, out top, out width, out height, r);

                        Microsoft.Office.Interop.Word.Application app = w.Application;
                        // GetPoint gives the range's top in pixels; the pixel distance from
                        // yToScroll is converted to points, the window's Top is subtracted, and
                        // the result is turned into whole lines.
                        int linesToScroll = (int)app.PointsToLines(app.PixelsToPoints(yToScroll - top, System.Type.Missing) - w.Top);
                        // A positive count is passed as SmallScroll's Down argument, a negative
                        // one, negated, as its Up argument; zero scrolls nothing.
                        if (linesToScroll > 0)
                        {
                            w.SmallScroll(System.Reflection.Missing.Value, linesToScroll, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                        }
                        else if (linesToScroll < 0)
                        {
                            w.SmallScroll(-linesToScroll, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                        }
                    }
                }
                catch { }
            }
        }

        private void HighlightMistakeTag(XMistakeTag t, bool scrollToView, int yToScroll)
        {
            // Done first, so at most one tag is highlighted and a call that ends up highlighting
            // nothing still clears the old one.
            RemoveHighlight();

            if (_currentTypesList != null || _plagiarisms != null)
            {
                Range r = t.Range;
                // A mistake overlapping the selection is neither highlighted nor scrolled to.
                if (!IntersectsWithSelection(r))
                {
                    if (scrollToView)
                    {
                        // Selecting a collapsed range at the mistake's start moves the user's
                        // cursor there before scrolling.
                        int pos = r.Start;
                        Range cur = r.Duplicate;
                        cur.SetRange(pos, pos);
                        cur.Select();

                        ScrollToRange(cur, yToScroll);
                    }

                    _highlightedMistakeTag = t;
                    t.Highlighted = true;
                }
            }
        }

        /// <summary>
        /// The only highlighted tag; RemoveHighlight and the deletion handler compare against it.
        /// </summary>
        private XMistakeTag _highlightedMistakeTag = null;
        private XMistakeTag _tmpHighlightedMistakeTag = null;

        public void RemoveHighlight()
        {
            if (_highlightedMistakeTag != null)
            {
                _highlightedMistakeTag.Highlighted = false;
                _highlightedMistakeTag = null;
            }
        }

        private LinkedList<XPlagiarism> _plagiarisms = null;
        /// <summary>
        /// A non-null list is drawn before it is stored; null first restores the stored list
        /// through UnmarkPlagiarism.
        /// </summary>
        public LinkedList<XPlagiarism> Plagiarisms
        {
            get
            {
                return _plagiarisms;
            }

            set
            {
                if (value != null)
                {
                    MarkPlagiarism(value);
                }
                else
                {
                    UnmarkPlagiarism();
                }

                _plagiarisms = value;
            }
        }

        private void MarkPlagiarism(LinkedList<XPlagiarism>  plagiarisms)
        {
            //first put all original underlines in tags, then make plagiarism marks
            foreach (XPlagiarism p in plagiarisms)
            {
                GetTag(p).SaveUnderlines();
            }

            foreach (XPlagiarism p in plagiarisms)
            {
                if (!_plagiarismIntersectedBySelection.Contains(p))
                {
                    GetTag(p).MarkPlagiarism(p);
                }
            }
        }

        /// <summary>
        /// A null plagiarism gives a null tag, which serves as the missing neighbour at either end
        /// of a walk.
        /// </summary>
        private XSentenceTag GetTag(XPlagiarism p)
        {
            return (p == null) ? null : (XSentenceTag)p.SentenceTag;
        }

        /// <summary>
        /// Walks the list like ClearMarks, restoring each tag with its neighbours, then forgets the
        /// list and drops the highlight.
        /// </summary>
        public void UnmarkPlagiarism()
        {
            if (_plagiarisms != null)
            {
                LinkedListNode<XPlagiarism> current = _plagiarisms.First;
                XPlagiarism left = null;
                XPlagiarism right = null;
                while (current != null)
                {
                    right = current.Next == null ? null : current.Next.Value;

                    GetTag(current.Value).RestoreMarkFormatting(GetTag(left), GetTag(right));

                    left = current.Value;
                    current = current.Next;
                }

                _plagiarisms = null;

                RemoveHighlight();
            }
        }

        private Range _selectedRange = null;
        public Range SelectedRange
        {
            get
            {
                return _selectedRange;
            }

            set
            {
                _selectedRange = value;
                // A collapsed selection is stored as null, so nothing counts as intersecting it;
                // e.g. Start = End = 10 gives null.
                if (_selectedRange != null && _selectedRange.Start == _selectedRange.End)
                {
                    _selectedRange = null;
                }
            }
        }

        /// <summary>
        /// Called while RestoreFormattingInSelection holds the lock. Each marked sentence
        /// overlapping the selection is queued at the back for redrawing; if marked, its marks are
        /// removed and it leaves the marked list.
        /// </summary>
        private void RestoreMistakeMarkFormattingInSelection()
        {
            LinkedListNode<XSentenceTag> current = _markedSentences.First;
            XSentenceTag left = null;
            XSentenceTag right = null;
            while (current != null)
            {
                right = current.Next == null ? null : current.Next.Value;

                XSentenceTag s = current.Value;
                if (IntersectsWithSelection(s.Range))
                {
                    if (s.MarkState == MarkStates.Marked)
                    {
                        s.RestoreMarkFormatting(left, right);

                        left = current.Value;
                        // Advancing before Remove(s) keeps the walk on a node still in the list.
                        current = current.Next;

                        _markedSentences.Remove(s);
                    }
                    else
                    {
                        left = current.Value;
                        current = current.Next;
                    }
                    
                    _sentencesToRefresh.AddLast(s.Sentence);
                }
                else
                {
                    left = current.Value;
                    current = current.Next;
                }
            }
        }

        /// <summary>
        /// Plagiarisms whose marks were taken down because the selection overlapped them; the next
        /// RestoreFormattingInSelection redraws them.
        /// </summary>
        private LinkedList<XPlagiarism> _plagiarismIntersectedBySelection = new LinkedList<XPlagiarism>();

        private void RestorePlagiarismMarkFormattingInSelection()
        {
            if (_plagiarisms != null)
            {
                _plagiarismIntersectedBySelection.Clear();
                
                LinkedListNode<XPlagiarism> current = _plagiarisms.First;
                XPlagiarism left = null;
                XPlagiarism right = null;
                while (current != null)
                {
                    right = current.Next == null ? null : current.Next.Value;

                    XSentenceTag tag = GetTag(current.Value);

                    if (IntersectsWithSelection(tag.Range))
                    {
                        if (tag.MarkState == MarkStates.Marked)
                        {
                            // forgetMarkRanges is false here, unlike the other restore calls, so
                            // MarkPlagiarism can redraw the same tag later.
                            tag.RestoreMarkFormatting(GetTag(left), GetTag(right), /*forgetMarkRanges=*/false);
                        }

                        _plagiarismIntersectedBySelection.AddLast(current.Value);

                        left = current.Value;
                        current = current.Next;
                    }
                    else
                    {
                        left = current.Value;
                        current = current.Next;
                    }                    
                }
            }
        }

        private bool _restoringFormatting = false;

        /// <summary>
        /// Order matters: plagiarisms taken down by the previous call are redrawn first, then marks
        /// overlapping the current selection are taken down. SelectedRange should be set before
        /// calling, since every step after the redraw uses it.
        /// </summary>
        public void RestoreFormattingInSelection()
        {
            lock (_mistakesMarkLock)
            {
                try
                {
                    // While set, RefreshSentenceMarks defers drawing. It is reset after an
                    // exception as well.
                    _restoringFormatting = true;

                    if (_plagiarismIntersectedBySelection.Count > 0 && _plagiarisms != null)
                    {
                        foreach (XPlagiarism p in _plagiarismIntersectedBySelection)
                        {
                            GetTag(p).MarkPlagiarism(p);
                        }
                        _plagiarismIntersectedBySelection.Clear();
                    }

                    if (_selectedRange != null)
                    {
                        XUtilities.Refresh(_selectedRange);

                        if (_highlightedMistakeTag != null && IntersectsWithSelection(_highlightedMistakeTag.Range))
                        {
                            RemoveHighlight();
                        }

                        RestoreMistakeMarkFormattingInSelection();
                        RestorePlagiarismMarkFormattingInSelection();

                        XUtilities.Refresh(_selectedRange);
                    }

                    _restoringFormatting = false;
                }
                catch (Exception ex)
                {
                    _restoringFormatting = false;
                    XErrorManager.Instance.ShowError(ex);
                }
            }
        }

        /// <summary>
        /// Bounds are inclusive, so touching ranges count. With a selection of 10–20, a range of
        /// 20–25 intersects (20 &gt;= 10 and 20 &lt;= 20), but 21–25 does not.
        /// </summary>
        private bool IntersectsWithSelection(Range r)
        {
            if (r == null || _selectedRange == null || _selectedRange.Start == _selectedRange.End)
            {
                return false;
            }

            return r.End >= _selectedRange.Start && r.Start <= _selectedRange.End;
        }
    }
}
