/*
 * Wraps one sentence's Word range so its mistakes or plagiarism can be shown as wavy underlines
 * and later removed without losing the user's own underlining. Before marking, the original
 * underline runs of each range to be marked are recorded. MarkMistakes or MarkPlagiarism then
 * draws the marks and registers the colours used. RestoreMarkFormatting clears the marks, strips
 * registered-colour underlines that spread past the sentence toward its neighbours, and reapplies
 * the saved runs. A mark state lets marking start only from NotMarked and restoring only from
 * Marked, while Erased, TextChanged and Actual report whether the range still matches the text it
 * was built from.
 */
using System;
using System.Collections.Generic;

using Word = Microsoft.Office.Interop.Word;

using Elvera;

namespace CalnoRix {
    class XWordSentence : XSentence {
        /// <summary>
        /// Word reports this value for underline or colour when a range mixes formats, which forces
        /// a per-character scan.
        /// </summary>
        private const int MixedFormat = 9999999;
        /// <summary>
        /// Style of every mark drawn here; a wavy underline in a registered colour is treated as
        /// this class's own mark rather than user formatting.
        /// </summary>
        private const Word.WdUnderline MistakeUnderline = Word.WdUnderline.wdUnderlineWavy;

        private Word.Range _range;
        /// <summary>
        /// Leftmost and rightmost saved ranges by Start and End; updated by each save and cleared
        /// only when a restore forgets ranges.
        /// </summary>
        private Word.Range _mostRightMarkedRange = null;
        private Word.Range _mostLeftMarkedRange = null;

        /// <summary>
        /// Every range saved since the last reset; RestoreMarkFormatting removes underlining from
        /// each before reapplying the originals.
        /// </summary>
        private LinkedList<Word.Range> _markedRanges = null;
        /// <summary>
        /// Original non-mark underline runs captured before marking, reapplied by
        /// RestoreMarkFormatting.
        /// </summary>
        private XUnderlines _underlines = null;

        /// <summary>
        /// Marking starts only from NotMarked and restoring only from Marked, with Marking and
        /// Unmarking held while the work runs.
        /// </summary>
        private MarkStates _markState;

        public Word.Range Range {
            get { return _range; }
            set { _range = value; }
        }

        /// <summary>
        /// Colours of the marks currently drawn; membership decides whether a wavy underline is a
        /// mark or user formatting.
        /// </summary>
        private List<Word.WdColor> _usedUnderlineColors = new List<Word.WdColor>();

        /// <summary>
        /// The base receives the range's text at construction, and TextChanged later compares the
        /// live range against it.
        /// </summary>
        public XWordSentence(XSentenceList sentenceList, Word.Range r)
            : base(sentenceList, r.Text, (int)r.StoryType) {
            this._range = r;
        }

        private void GetUnderlineAndColor(Word.Range range,
            out Word.WdUnderline underline, out Word.WdColor color) {
            underline = XUtilities.GetUnderline(range);
            color = XUtilities.GetUnderlineColor(range);
        }

        /// <summary>
        /// True for an underline worth saving: any real underline except a wavy one in a registered
        /// mark colour. A wavy underline in an unregistered colour is kept as user formatting.
        /// </summary>
        private bool NotMarkUnderline(Word.WdUnderline underline,
            Word.WdColor underlineColor) {
            return
                (underline != Word.WdUnderline.wdUnderlineNone) &&
                (underline != MistakeUnderline || !ColorIsUsed(underlineColor));
        }

        /// <summary>
        /// Starts a fresh capture of the whole sentence range; the leftmost and rightmost ranges
        /// are not reset here.
        /// </summary>
        public void SaveUnderlines() {
            _underlines = new XUnderlines();

            _markedRanges = new LinkedList<Word.Range>();
			
            XUtilities.Refresh(_range);

            SaveUnderlines(_range);
        }

        /// <summary>
        /// Records the range as marked and, when it is non-empty, stores its original underline
        /// runs. Example: characters 10 to 13 with 10 and 11 singly underlined and 12 and 13 plain
        /// give one saved run from 10 to 12; the plain run is dropped because NotMarkUnderline
        /// rejects no underline.
        /// </summary>
        private void SaveUnderlines(Word.Range range) {
            _markedRanges.AddLast(range);

            Int32 left = range.Start, right = range.End;
            if (_mostLeftMarkedRange == null) {
                _mostLeftMarkedRange = range;
            } else if (left < _mostLeftMarkedRange.Start) {
                _mostLeftMarkedRange = range;
            }
            if (_mostRightMarkedRange == null) {
                _mostRightMarkedRange = range;
            } else if (right > _mostRightMarkedRange.End) {
                _mostRightMarkedRange = range;
            }
            // Empty ranges are tracked as marked but contribute no underline runs.
            if (left < right) {
                Word.WdUnderline lastUnderline;
                Word.WdColor lastColor;
                GetUnderlineAndColor(range, out lastUnderline, out lastColor);
                if ((int)lastUnderline == MixedFormat || (int)lastColor == MixedFormat) {
                    lastUnderline = Word.WdUnderline.wdUnderlineNone;
                    // The scan baseline is reset to no underline and a fixed colour value, so the
                    // first character whose format differs opens a new run.
                    lastColor = unchecked((Word.WdColor)-16777216);

                    Word.WdUnderline baseLastUnderline = lastUnderline;
                    Word.WdColor baseLastColor = lastColor;

                    // A duplicate can be moved character by character without altering the range
                    // being saved.
                    Word.Range currentRange = range.Duplicate;
                    Int32 lastIntervalStart = left;
                    // Each character is compared with the current run's format; a change closes
                    // the run at i and opens a new one at i.
                    for (Int32 i = left; i < right; ++i) {
                        currentRange.SetRange(i, i + 1);

                        Word.WdUnderline currentUnderline;
                        Word.WdColor currentColor;
                        GetUnderlineAndColor(currentRange,
                            out currentUnderline, out currentColor);

                        if (currentUnderline != baseLastUnderline
                            || currentColor != baseLastColor) {
                            // The i > left test skips the placeholder run opened before the
                            // first character.
                            if (i > left && NotMarkUnderline(baseLastUnderline,
                                baseLastColor)) {
                                currentRange.SetRange(lastIntervalStart, i);
                                _underlines.Add(new XUnderline(
                                    currentRange.Duplicate,
                                    baseLastUnderline, baseLastColor));
                            }

                            lastIntervalStart = i;
                            baseLastUnderline = currentUnderline;
                            baseLastColor = currentColor;
                        }
                    }

                    // Closes the final run, which the loop never saves because it only saves when
                    // the format changes.
                    if (NotMarkUnderline(baseLastUnderline, baseLastColor)) {
                        currentRange.SetRange(lastIntervalStart, right);
                        _underlines.Add(new XUnderline(currentRange.Duplicate,
                            baseLastUnderline, baseLastColor));
                    }
                } else if (NotMarkUnderline(lastUnderline, lastColor)) {
                    // With uniform formatting the whole range is saved as one run, unless it is a
                    // mark.
                    _underlines.Add(new XUnderline(range,
                        lastUnderline, lastColor));
                }
            }
        }

        /// <summary>
        /// Removes registered-colour wavy underlines inside the sentence, then walks outward from
        /// each edge, clearing such marks one character at a time until a character without one is
        /// met. Both bounds are exclusive, so the characters at left and right are never changed.
        /// Errors are posted to the debug form and swallowed.
        /// </summary>
        private void CleanCreepedFormatting(int left, int right) {
            try {
                Word.WdUnderline lastUnderline;
                Word.WdColor lastColor;

                GetUnderlineAndColor(_range, out lastUnderline, out lastColor);
                Word.Range currentRange;

                Int32 currentStart = _range.Start, currentEnd = _range.End;
                Int32 intervalStart, intervalEnd, i;
                // With mixed formatting only some characters carry marks, so each contiguous
                // marked stretch is found and cleared separately.
                if ((int)lastUnderline == MixedFormat || (int)lastColor == MixedFormat) {
                    currentRange = _range.Duplicate;

                    // A value of -1 means no marked interval is open.
                    intervalStart = -1;

                    for (i = currentStart; i < currentEnd; ++i) {
                        currentRange.SetRange(i, i + 1);

                        GetUnderlineAndColor(currentRange,
                            out lastUnderline, out lastColor);

                        if (lastUnderline == MistakeUnderline && ColorIsUsed(lastColor)) {
                            if (intervalStart < 0) {
                                intervalStart = i;
                            }
                        } else if (intervalStart >= 0) {
                            intervalEnd = i;

                            if (intervalStart < intervalEnd) {
                                currentRange.SetRange(intervalStart, intervalEnd);
                                XUtilities.SetUnderlineAndColor(currentRange,
                                    Word.WdUnderline.wdUnderlineNone);

                                XUtilities.Refresh(currentRange);
                            }

                            intervalStart = -1;
                        }
                    }

                    // Clears an interval still open at the sentence end, where i equals
                    // currentEnd.
                    if (intervalStart >= 0) {
                        intervalEnd = i;

                        if (intervalStart < intervalEnd) {
                            currentRange.SetRange(intervalStart, intervalEnd);
                            XUtilities.SetUnderlineAndColor(currentRange,
                                Word.WdUnderline.wdUnderlineNone);

                            XUtilities.Refresh(currentRange);
                        }
                    }
                } else if (lastUnderline == MistakeUnderline &&
                    ColorIsUsed(lastColor)) {
                    XUtilities.SetUnderlineAndColor(_range,
                        Word.WdUnderline.wdUnderlineNone);
                    XUtilities.Refresh(_range);
                }

                // Walks left, starting from the character just before the sentence.
                i = _range.Start - 1;
                currentRange = _range.Duplicate;
                for (; i > left; --i) {
                    currentRange.SetRange(i, i + 1);

                    GetUnderlineAndColor(currentRange, out lastUnderline, out lastColor);
                    if (lastUnderline != MistakeUnderline || !ColorIsUsed(lastColor)) {
                        break;
                    }

                    XUtilities.SetUnderlineAndColor(currentRange,
                        Word.WdUnderline.wdUnderlineNone);

                    XUtilities.Refresh(currentRange);
                }

                // Walks right, starting from the first character after the sentence.
                i = _range.End;
                currentRange = _range.Duplicate;
                for (; i < right; ++i) {
                    currentRange.SetRange(i, i + 1);

                    GetUnderlineAndColor(currentRange, out lastUnderline, out lastColor);
                    if (lastUnderline != MistakeUnderline || !ColorIsUsed(lastColor)) {
                        break;
                    }

                    XUtilities.SetUnderlineAndColor(currentRange,
                        Word.WdUnderline.wdUnderlineNone);

                    XUtilities.Refresh(currentRange);
                }
            } catch (Exception e) {
                FormDebug.PostMessage(e.ToString());
            }
        }

        /// <summary>
        /// Neighbouring sentences bound the outward cleanup. Without a left neighbour the walk may
        /// reach index 0, and without a right one it may reach the story end.
        /// </summary>
        public void CleanCreepedFormatting(XWordSentence left,
            XWordSentence right) {
            int leftIndex = -1, rightIndex = _range.StoryLength;

            if (left != null) {
                leftIndex = left.Range.End;
            }
            if (right != null) {
                rightIndex = right.Range.Start;
            }

            CleanCreepedFormatting(leftIndex, rightIndex);
        }

        public void RestoreMarkFormatting(XWordSentence left,
            XWordSentence right) {
            RestoreMarkFormatting(left, right, true);
        }

        /// <summary>
        /// Order matters: marks are cleared from every saved range and leftovers are cleaned before
        /// the saved user underlines are reapplied, so the clearing cannot erase them.
        /// </summary>
        public void RestoreMarkFormatting(XWordSentence left,
            XWordSentence right, bool forgetMarkRanges) {
            // Off the main thread an error is shown, but the restore still proceeds.
            if (!XCore.InMainThread()) {
                XErrorManager.ShowError(new Exception(
                    "Restore formatting not in main thread"));
            }
            if (_markState == MarkStates.Marked) {
                _markState = MarkStates.Unmarking;

                // Without saved underlines only the state is reset and no formatting is touched.
                if (_underlines != null) {
                    foreach (Word.Range range in _markedRanges) {
                        XUtilities.SetUnderlineAndColor(range,
                            Word.WdUnderline.wdUnderlineNone);
                    }

                    XUtilities.Refresh(_range);

                    CleanCreepedFormatting(left, right);

                    try {
                        _underlines.Apply();
                    } catch (Exception) {
                        // If reapplying fails, the sentence is treated as unmarked and the
                        // exception propagates to the caller.
                        _markState = MarkStates.NotMarked;
                        throw;
                    }

                    XUtilities.Refresh(_range);

                    // Passing false keeps the saved runs and ranges on the instance after the
                    // restore.
                    if (forgetMarkRanges) {
                        _underlines = null;
                        _markedRanges = null;
                        _mostRightMarkedRange = null;
                        _mostLeftMarkedRange = null;
                    }
                }

                _markState = MarkStates.NotMarked;
            }
        }

        /// <summary>
        /// Underlines the whole sentence in wavy lavender and makes lavender the only registered
        /// colour. No original underlines are saved, and the marked-range list is left empty.
        /// </summary>
        internal void MarkPlagiarism(XPlagiarism p) {
            if (_markState == MarkStates.NotMarked) {
                _markState = MarkStates.Marking;

                _usedUnderlineColors = new List<Word.WdColor>();
                AddUsedColor(Word.WdColor.wdColorLavender);

                _markedRanges = new LinkedList<Word.Range>();
                XUtilities.SetUnderlineAndColor(_range,
                    Word.WdUnderline.wdUnderlineWavy,
                    Word.WdColor.wdColorLavender);
                XUtilities.Refresh(_range);

                _markState = MarkStates.Marked;
            }
        }

        private bool ColorIsUsed(Word.WdColor c) {
            return this._usedUnderlineColors.Contains(c);
        }

        private void AddUsedColor(Word.WdColor c) {
            if (!this._usedUnderlineColors.Contains(c)) {
                this._usedUnderlineColors.Add(c);
            }
        }

        /// <summary>
        /// Marks the non-ignored, tagged mistakes of one category and returns true if any were
        /// marked. Returns false if the state was not NotMarked or nothing qualified. Only Spelling
        /// and Badtrigram mistakes are collected, so other categories mark nothing.
        /// </summary>
        internal bool MarkMistakes(Elvera.MistakeCategory category) {
            if (_markState == MarkStates.NotMarked) {
                // Colours are registered only after all ranges are saved, so the list is empty
                // while saving and any existing underline counts as user formatting.
                _usedUnderlineColors = new List<Word.WdColor>();

                _markState = MarkStates.Marking;

                if (!XCore.InMainThread()) {
                    XErrorManager.ShowError(new Exception("Mark mistakes not in main thread"));
                }

                // The mistake collection stays locked for the whole collect-and-mark pass.
                lock (this.Mistakes) {
                    LinkedList<XMistakeTag> tags = new LinkedList<XMistakeTag>();
                    foreach (XMistake m in this.Mistakes) {
                        if (m.Category == category && !m.IsIgnored() &&
                            m.Tag != null) {
                            // Spelling-category entries that are not IsSpelling go to the front,
                            // so they are saved and marked before the IsSpelling ones, which are
                            // applied last.
                            if (m.Category == MistakeCategory.Spelling) {
                                if (m.IsSpelling) {
                                    tags.AddLast((XMistakeTag)m.Tag);
                                } else {
                                    tags.AddFirst((XMistakeTag)m.Tag);
                                }
                            } else if (m.Category == MistakeCategory.Badtrigram) {
                                tags.AddLast((XMistakeTag)m.Tag);
                            }
                        }
                    }

                    LinkedListNode<XMistakeTag> l = tags.First;

                    if (l != null) {
                        _underlines = new XUnderlines();
                        _markedRanges = new LinkedList<Word.Range>();

                        XUtilities.Refresh(_range);

                        // Original underlines of every tag range are saved before any mark is
                        // drawn, so the saved runs reflect the text as it was.
                        for (; l != null; l = l.Next) {
                            this.SaveUnderlines(l.Value.Range);
                        }

                        l = tags.First;
                        for (; l != null; l = l.Next) {
                            // Each tag's colour is registered before it is marked, so later
                            // cleanup recognises the mark.
                            _usedUnderlineColors.Add(l.Value.UnderlineColor);
                            l.Value.Mark(MistakeUnderline);
                        }

                        XUtilities.Refresh(_range);

                        _markState = MarkStates.Marked;
                        return true;
                    }
                }

                // Reached when no tag qualified, so the state returns to NotMarked.
                _markState = MarkStates.NotMarked;
            }
            return false;
        }

        public MarkStates MarkState {
            get { return _markState; }
            set { _markState = value; }
        }

        /// <summary>
        /// A missing, empty or collapsed range counts as erased, as does any exception raised while
        /// reading it.
        /// </summary>
        public bool Erased {
            get {
                try {
                    return _range == null ||
                        string.IsNullOrEmpty(_range.Text) ||
                        _range.Start == _range.End;
                } catch {
                    return true;
                }
            }
        }

        /// <summary>
        /// True only while the sentence is not deleted, its range still holds text, and that text
        /// equals the text captured at construction.
        /// </summary>
        public bool Actual {
            get { return !this.Deleted && !this.Erased && !this.TextChanged; }
        }

        /// <summary>
        /// Any failure reading the range counts as changed.
        /// </summary>
        public bool TextChanged {
            get {
                try {
                    return (this._range.Text != base.Text);
                } catch {
                    return true;
                }
            }
        }
    }
}
