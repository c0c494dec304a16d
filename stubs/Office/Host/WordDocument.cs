// Stands in for the Word host: a document's main story, as Word keeps it. The story is text (always
// ending in the final paragraph mark \r) with each character's underline, underline colour and
// shading; every Range made on it is kept (weakly) and moved on each edit as Word moves its ranges.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.Word;

namespace OfficeStandIn
{
    internal struct CharFormat
    {
        public WdUnderline Underline;
        public WdColor UnderlineColor;
        public WdColor Shading;

        public static readonly CharFormat Plain = new CharFormat
        {
            Underline = WdUnderline.wdUnderlineNone,
            UnderlineColor = WdColor.wdColorAutomatic,
            Shading = WdColor.wdColorAutomatic
        };
    }

    /// <summary>
    /// A Word document with one window. Host side: Text, TypeText, DeleteText, Select,
    /// RenderMarks, SaveCount, PrintCount.
    /// </summary>
    public class WordDocument : Document
    {
        /// <summary>What Word reads for a property that differs across a range (wdUndefined).</summary>
        internal const int Undefined = 9999999;

        private readonly WordApplication _app;
        private readonly StringBuilder _text;
        private readonly List<CharFormat> _format;
        private readonly List<WeakReference<WordRange>> _ranges = new List<WeakReference<WordRange>>();
        private int _pruneAt = 64;
        private int _version;
        private int _sentencesVersion = -1;
        private List<int> _sentenceStarts;

        internal WordDocument(WordApplication app, string text, string fullName, bool readOnly)
        {
            _app = app;
            text = Normalize(text);
            if (!text.EndsWith("\r"))
            {
                text += "\r";
            }
            _text = new StringBuilder(text);
            _format = new List<CharFormat>(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                _format.Add(CharFormat.Plain);
            }
            FullName = fullName;
            Name = fullName.Substring(fullName.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            ReadOnly = readOnly;
            AttachedTemplate = app.NormalTemplate;
            Window = new WordWindow(app, this);
        }

        public event DocumentEvents2_CloseEventHandler Close;

        public Application Application { get { return _app; } }
        public string Name { get; private set; }
        public string FullName { get; private set; }
        public bool ReadOnly { get; private set; }
        public Window ActiveWindow { get { return Window; } }
        public object AttachedTemplate { get; private set; }
        public StoryRanges StoryRanges { get { return new WordStoryRanges(this); } }
        public Range Content { get { return new WordRange(this, 0, Length); } }

        public Range Range(ref object Start, ref object End)
        {
            int start = WordRange.IsMissing(Start) ? 0 : Convert.ToInt32(Start);
            int end = WordRange.IsMissing(End) ? Length : Convert.ToInt32(End);
            return new WordRange(this, start, end);
        }

        /// <summary>Saving raises DocumentBeforeSave first, as in Word; a cancelled save does nothing.</summary>
        public void Save()
        {
            Save(false);
        }

        // ---- host side ----

        public WordWindow Window { get; private set; }

        /// <summary>The whole main story, with its final paragraph mark.</summary>
        public string Text { get { return _text.ToString(); } }

        public int SaveCount { get; private set; }
        public int PrintCount { get; internal set; }

        /// <summary>Selects [start, end) as the user does; raises WindowSelectionChange when it moves.</summary>
        public void Select(int start, int end)
        {
            Window.SetSelection(start, end, true);
        }

        /// <summary>
        /// Types text at a position as the user does: the caret is put there (raising
        /// WindowSelectionChange if it moves), the text takes the formatting of the character before,
        /// and the caret ends after it.
        /// </summary>
        public void TypeText(int position, string text)
        {
            Select(position, position);
            WordSelection sel = Window.WordSelection;
            int end = Replace(sel.Start, sel.End, text, null);
            Window.SetSelection(end, end, false);
        }

        /// <summary>Selects [start, start + length) and deletes it as the user does.</summary>
        public void DeleteText(int start, int length)
        {
            Select(start, start + length);
            WordSelection sel = Window.WordSelection;
            Replace(sel.Start, sel.End, "", null);
            Window.SetSelection(sel.Start, sel.Start, false);
        }

        /// <summary>
        /// The text with each formatted run shown as [text|wavy red], [text|bg tan] or
        /// [text|wavy red, bg tan]; paragraph marks are shown as \n.
        /// </summary>
        public string RenderMarks()
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;
            while (i < Length)
            {
                CharFormat f = _format[i];
                int j = i + 1;
                while (j < Length && _format[j].Equals(f))
                {
                    j++;
                }
                string run = _text.ToString(i, j - i).Replace('\r', '\n');
                List<string> marks = new List<string>();
                if (f.Underline != WdUnderline.wdUnderlineNone)
                {
                    marks.Add(Describe(f.Underline, "wdUnderline") + " " + Describe(f.UnderlineColor, "wdColor"));
                }
                if (f.Shading != WdColor.wdColorAutomatic)
                {
                    marks.Add("bg " + Describe(f.Shading, "wdColor"));
                }
                sb.Append(marks.Count == 0 ? run : "[" + run + "|" + string.Join(", ", marks) + "]");
                i = j;
            }
            return sb.ToString();
        }

        // ---- model ----

        internal int Length { get { return _text.Length; } }

        internal string GetText(int start, int end)
        {
            return _text.ToString(start, end - start);
        }

        internal void Register(WordRange r)
        {
            lock (_ranges)
            {
                _ranges.Add(new WeakReference<WordRange>(r));
                if (_ranges.Count > _pruneAt)
                {
                    WordRange alive;
                    _ranges.RemoveAll(w => !w.TryGetTarget(out alive));
                    _pruneAt = Math.Max(64, _ranges.Count * 2);
                }
            }
        }

        internal bool Save(bool saveAsUI)
        {
            bool cancel = _app.OnDocumentBeforeSave(this, saveAsUI);
            if (!cancel)
            {
                SaveCount++;
            }
            return cancel;
        }

        internal void OnClose()
        {
            if (Close != null)
            {
                Close();
            }
        }

        /// <summary>
        /// Replaces [a, b) with text, as Word does: the final paragraph mark stays; new characters
        /// take the formatting of the first replaced character, or when inserting, of the character
        /// before (the one after at a paragraph start). Every other live range moves: an insertion
        /// at its start or before shifts it, one strictly inside makes it longer, one at its end
        /// leaves it; a replaced span keeps ranges that cover it covering the new text; deleted
        /// positions fall to the start of the deletion. The editing range (if any) ends up spanning
        /// the new text. Returns the end of the new text.
        /// </summary>
        internal int Replace(int a, int b, string text, WordRange editor)
        {
            text = Normalize(text);
            int last = Length - 1;
            a = Math.Min(a, last);
            b = Math.Min(Math.Max(b, a), last);
            CharFormat f;
            if (b > a)
            {
                f = _format[a];
            }
            else if (a > 0 && _text[a - 1] != '\r')
            {
                f = _format[a - 1];
            }
            else
            {
                f = _format[a];
            }
            int n = text.Length;
            _text.Remove(a, b - a).Insert(a, text);
            _format.RemoveRange(a, b - a);
            _format.InsertRange(a, Enumerable.Repeat(f, n));
            _version++;
            lock (_ranges)
            {
                foreach (WeakReference<WordRange> w in _ranges)
                {
                    WordRange r;
                    if (w.TryGetTarget(out r) && r != editor)
                    {
                        r.Shift(a, b, n);
                    }
                }
            }
            if (editor != null)
            {
                editor.Place(a, a + n);
            }
            return a + n;
        }

        /// <summary>Shared value of a property over [start, end), or Undefined when it differs.</summary>
        internal int GetFormat(int start, int end, Func<CharFormat, int> property)
        {
            if (start >= end)
            {
                // A collapsed range reads the character before it, as the caret does.
                int i = Math.Min(Math.Max(start - 1, 0), Length - 1);
                return property(_format[i]);
            }
            int value = property(_format[start]);
            for (int i = start + 1; i < end; i++)
            {
                if (property(_format[i]) != value)
                {
                    return Undefined;
                }
            }
            return value;
        }

        internal void SetFormat(int start, int end, Func<CharFormat, CharFormat> change)
        {
            for (int i = start; i < end; i++)
            {
                _format[i] = change(_format[i]);
            }
        }

        // ---- units: characters and sentences ----

        internal int UnitCount(WdUnits unit)
        {
            return unit == WdUnits.wdCharacter ? Length : SentenceStarts.Count - 1;
        }

        internal int UnitIndexAt(WdUnits unit, int position)
        {
            position = Math.Min(Math.Max(position, 0), Length - 1);
            if (unit == WdUnits.wdCharacter)
            {
                return position;
            }
            List<int> starts = SentenceStarts;
            int k = starts.BinarySearch(position);
            return k >= 0 ? k : ~k - 1;
        }

        internal int UnitStart(WdUnits unit, int index)
        {
            return unit == WdUnits.wdCharacter ? index : SentenceStarts[index];
        }

        internal int UnitEnd(WdUnits unit, int index)
        {
            return unit == WdUnits.wdCharacter ? index + 1 : SentenceStarts[index + 1];
        }

        /// <summary>
        /// Sentence starts, with Length last. A sentence runs to its end punctuation (.!? and any
        /// closing quotes or brackets) when followed by a space or the paragraph end, and takes the
        /// spaces after it; a paragraph mark ends a sentence too and belongs to it.
        /// </summary>
        private List<int> SentenceStarts
        {
            get
            {
                if (_sentencesVersion != _version)
                {
                    string t = _text.ToString();
                    List<int> starts = new List<int> { 0 };
                    int i = 0;
                    while (i < t.Length)
                    {
                        int j = i;
                        while (j < t.Length)
                        {
                            char c = t[j];
                            if (c == '\r')
                            {
                                j++;
                                break;
                            }
                            if (c == '.' || c == '!' || c == '?')
                            {
                                int k = j + 1;
                                while (k < t.Length && ".!?\"')]\u201D\u2019".IndexOf(t[k]) >= 0)
                                {
                                    k++;
                                }
                                if (k >= t.Length || IsSpace(t[k]) || t[k] == '\r')
                                {
                                    while (k < t.Length && IsSpace(t[k]))
                                    {
                                        k++;
                                    }
                                    if (k < t.Length && t[k] == '\r')
                                    {
                                        k++;
                                    }
                                    j = k;
                                    break;
                                }
                                j = k;
                                continue;
                            }
                            j++;
                        }
                        starts.Add(j);
                        i = j;
                    }
                    _sentenceStarts = starts;
                    _sentencesVersion = _version;
                }
                return _sentenceStarts;
            }
        }

        private static bool IsSpace(char c)
        {
            return c == ' ' || c == '\t' || c == '\u00A0';
        }

        private static string Normalize(string text)
        {
            return (text ?? "").Replace("\r\n", "\r").Replace('\n', '\r');
        }

        private static string Describe(object value, string prefix)
        {
            string name = value.ToString();
            return name.StartsWith(prefix) ? name.Substring(prefix.Length).ToLowerInvariant() : name;
        }
    }
}
