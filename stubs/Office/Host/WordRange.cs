// Stands in for the Word host: Range and what hangs off it (Font, Shading, Sentences, StoryRanges,
// Tables), behaving as Word's on what the add-in calls. Units: characters and sentences; the
// stand-in's documents have no tables, so wdCell finds nothing (Next/Previous return null).
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;

namespace OfficeStandIn
{
    public class WordRange : Range
    {
        private readonly WordDocument _doc;
        private int _start;
        private int _end;

        internal WordRange(WordDocument doc, int start, int end)
        {
            _doc = doc;
            SetRange(start, end);
            doc.Register(this);
        }

        internal static bool IsMissing(object value)
        {
            return value == null || value is Missing;
        }

        /// <summary>Word's rule for a range when [a, b) of the story is replaced by n characters.</summary>
        internal void Shift(int a, int b, int n)
        {
            _start = Move(_start, a, b, n, false);
            _end = Math.Max(_start, Move(_end, a, b, n, true));
        }

        private static int Move(int x, int a, int b, int n, bool isEnd)
        {
            if (a == b)
            {
                return x < a || (x == a && isEnd) ? x : x + n;
            }
            if (x <= a)
            {
                return x;
            }
            if (x >= b)
            {
                return x + n - (b - a);
            }
            return isEnd ? a + n : a;
        }

        internal void Place(int start, int end)
        {
            _start = start;
            _end = end;
        }

        public string Text
        {
            get { return _doc.GetText(_start, _end); }
            set { _doc.Replace(_start, _end, value, this); }
        }

        /// <summary>A start past the end drags the end along, as in Word; both are kept in the story.</summary>
        public int Start
        {
            get { return _start; }
            set
            {
                _start = Clamp(value);
                _end = Math.Max(_end, _start);
            }
        }

        public int End
        {
            get { return _end; }
            set
            {
                _end = Clamp(value);
                _start = Math.Min(_start, _end);
            }
        }

        private int Clamp(int position)
        {
            return Math.Min(Math.Max(position, 0), _doc.Length);
        }

        public int StoryLength { get { return _doc.Length; } }
        public WdStoryType StoryType { get { return WdStoryType.wdMainTextStory; } }
        public Document Document { get { return _doc; } }
        public Range Duplicate { get { return new WordRange(_doc, _start, _end); } }
        public Font Font { get { return new WordFont(_doc, this); } }
        public Sentences Sentences { get { return new WordSentences(this); } }
        public Tables Tables { get { return new WordTables(); } }

        public void SetRange(int Start, int End)
        {
            this.Start = Start;
            this.End = End;
        }

        /// <summary>Makes this the window's selection (raising WindowSelectionChange when it moves).</summary>
        public void Select()
        {
            _doc.Window.SetSelection(_start, _end, true);
        }

        /// <summary>Word evaluates an arithmetic expression here; the add-in only calls it on empty ranges.</summary>
        public float Calculate()
        {
            // The range's text is never read, so every call gives 0, whereas Word's result depends
            // on the expression the range holds.
            return 0;
        }

        public int Expand(ref object Unit)
        {
            WdUnits unit = UnitOf(Unit);
            if (unit == WdUnits.wdCell || (unit == WdUnits.wdCharacter && _end > _start))
            {
                return 0;
            }
            int start = _doc.UnitStart(unit, _doc.UnitIndexAt(unit, _start));
            int end = _doc.UnitEnd(unit, _doc.UnitIndexAt(unit, _end > _start ? _end - 1 : _start));
            int added = (_start - start) + (end - _end);
            Place(start, end);
            return added;
        }

        /// <summary>The Count-th unit after the one holding this range's end; null past the story.</summary>
        public Range Next(ref object Unit, ref object Count)
        {
            WdUnits unit = UnitOf(Unit);
            if (unit == WdUnits.wdCell)
            {
                return null;
            }
            return UnitRange(unit, _doc.UnitIndexAt(unit, _end > _start ? _end - 1 : _start) + CountOf(Count));
        }

        /// <summary>The Count-th unit before the one holding this range's start; null before the story.</summary>
        public Range Previous(ref object Unit, ref object Count)
        {
            WdUnits unit = UnitOf(Unit);
            if (unit == WdUnits.wdCell)
            {
                return null;
            }
            return UnitRange(unit, _doc.UnitIndexAt(unit, _start) - CountOf(Count));
        }

        private Range UnitRange(WdUnits unit, int index)
        {
            if (index < 0 || index >= _doc.UnitCount(unit))
            {
                return null;
            }
            return new WordRange(_doc, _doc.UnitStart(unit, index), _doc.UnitEnd(unit, index));
        }

        public int MoveStart(ref object Unit, ref object Count)
        {
            int moved;
            Start = MoveBy(UnitOf(Unit), _start, CountOf(Count), out moved);
            return moved;
        }

        public int MoveEnd(ref object Unit, ref object Count)
        {
            int moved;
            End = MoveBy(UnitOf(Unit), _end, CountOf(Count), out moved);
            return moved;
        }

        /// <summary>Steps a position over count unit boundaries (back for a negative count).</summary>
        private int MoveBy(WdUnits unit, int position, int count, out int moved)
        {
            moved = 0;
            if (unit == WdUnits.wdCell)
            {
                return position;
            }
            while (moved != count)
            {
                int next;
                if (count > 0)
                {
                    next = position >= _doc.Length ? position : _doc.UnitEnd(unit, _doc.UnitIndexAt(unit, position));
                }
                else
                {
                    next = position <= 0 ? 0 : _doc.UnitStart(unit, _doc.UnitIndexAt(unit, position - 1));
                }
                if (next == position)
                {
                    break;
                }
                position = next;
                moved += Math.Sign(count);
            }
            return position;
        }

        private static WdUnits UnitOf(object unit)
        {
            if (IsMissing(unit))
            {
                return WdUnits.wdCharacter;
            }
            WdUnits u = (WdUnits)Convert.ToInt32(unit);
            // Word also takes words, paragraphs, lines, stories and its other units here; this
            // stub throws a COMException for any unit but characters, sentences and cells.
            if (u != WdUnits.wdCharacter && u != WdUnits.wdSentence && u != WdUnits.wdCell)
            {
                throw new COMException("The stand-in Word knows characters, sentences and cells only: " + u);
            }
            return u;
        }

        private static int CountOf(object count)
        {
            return IsMissing(count) ? 1 : Convert.ToInt32(count);
        }

        /// <summary>
        /// Gives the span and its text, for example "[4,9) hello" for a range over positions 4 to
        /// 9; a Word range reached through interop prints only its COM wrapper's type name.
        /// </summary>
        public override string ToString()
        {
            return "[" + _start + "," + _end + ") " + Text;
        }
    }

    /// <summary>Reads the shared value over the range, or 9999999 when it differs; sets every character.</summary>
    public class WordFont : Font
    {
        private readonly WordDocument _doc;
        private readonly Range _range;

        internal WordFont(WordDocument doc, Range range)
        {
            _doc = doc;
            _range = range;
        }

        public WdUnderline Underline
        {
            get { return (WdUnderline)_doc.GetFormat(_range.Start, _range.End, f => (int)f.Underline); }
            set { _doc.SetFormat(_range.Start, _range.End, f => { f.Underline = value; return f; }); }
        }

        public WdColor UnderlineColor
        {
            get { return (WdColor)_doc.GetFormat(_range.Start, _range.End, f => (int)f.UnderlineColor); }
            set { _doc.SetFormat(_range.Start, _range.End, f => { f.UnderlineColor = value; return f; }); }
        }

        public Shading Shading { get { return new WordShading(_doc, _range); } }
    }

    public class WordShading : Shading
    {
        private readonly WordDocument _doc;
        private readonly Range _range;

        internal WordShading(WordDocument doc, Range range)
        {
            _doc = doc;
            _range = range;
        }

        public WdColor BackgroundPatternColor
        {
            get { return (WdColor)_doc.GetFormat(_range.Start, _range.End, f => (int)f.Shading); }
            set { _doc.SetFormat(_range.Start, _range.End, f => { f.Shading = value; return f; }); }
        }
    }

    public class WordSentences : Sentences
    {
        private readonly Range _range;

        internal WordSentences(Range range)
        {
            _range = range;
        }

        /// <summary>The whole sentence holding the range's start.</summary>
        public Range First
        {
            get
            {
                Range r = _range.Duplicate;
                r.SetRange(_range.Start, _range.Start);
                r.Expand(WdUnits.wdSentence);
                return r;
            }
        }
    }

    /// <summary>The stand-in's documents have the main story only.</summary>
    public class WordStoryRanges : StoryRanges
    {
        private readonly WordDocument _doc;

        internal WordStoryRanges(WordDocument doc)
        {
            _doc = doc;
        }

        public int Count { get { return 1; } }

        public IEnumerator GetEnumerator()
        {
            return new object[] { _doc.Content }.GetEnumerator();
        }
    }

    /// <summary>The stand-in's documents hold no tables.</summary>
    public class WordTables : Tables
    {
        public int Count { get { return 0; } }

        public Table this[int Index]
        {
            get { throw new COMException("The requested member of the collection does not exist."); }
        }
    }
}
