/*
 * An XMistake records one issue found in a sentence: where it starts, the text it covers, its
 * class and caption, its descriptions and suggested replacements. Its category is worked out from
 * the class and cached. Class titles are kept in one static dictionary that every instance shares.
 * Deleting, ignoring and undoing are passed on to the owning XMistakes collection, so Mistakes
 * must be set before those calls do anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;

namespace Elvera
{
    public class XMistake
    {
        private string _shortDescription = "";
        public string ShortDescription
        {
            get { return _shortDescription; }
            set { _shortDescription = value; }
        }

        private string _longDescription = "";
        public string LongDescription
        {
            get { return _longDescription; }
            set { _longDescription = value; }
        }

        private string _caption = "";
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        private string _mistakeClass = "";
        public string MistakeClass
        {
            get { return _mistakeClass; }
            set { _mistakeClass = value; }
        }

        /// <summary>
        /// Keyed by class name, so setting MistakeClassTitle on one mistake changes the title every
        /// mistake of that class reads. StringDictionary keys ignore case, and a missing key reads
        /// as null.
        /// </summary>
        private static StringDictionary _mistakeClassTitles = new StringDictionary();

        public static string GetMistakeClassTitle(string mistakeClass)
        {
            lock (_mistakeClassTitles.SyncRoot)
            {
                return _mistakeClassTitles[mistakeClass];
            }
        }

        public string MistakeClassTitle
        {
            get
            {
                lock (_mistakeClassTitles.SyncRoot)
                {
                    return _mistakeClassTitles[_mistakeClass];
                }
            }
            set
            {
                lock (_mistakeClassTitles.SyncRoot)
                {
                    _mistakeClassTitles[_mistakeClass] = value;
                }
            }
        }

        private int _start;
        public int Start
        {
            get { return _start; }
            set { _start = value; }
        }

        /// <summary>
        /// Derived from the matched text rather than stored, so it always agrees with it; for
        /// example, the text "teh" gives a Length of 3.
        /// </summary>
        public int Length
        {
            get { return _textContainingMistake.Length; }
        }

        private string _textContainingMistake = "";
        public string TextContainingMistake
        {
            get { return _textContainingMistake; }
            set { _textContainingMistake = value; }
        }

        private MistakeCategory? _category;

        /// <summary>
        /// The enhancement list is checked first, so a class found in both lists counts as
        /// Enhancement. A class found in neither list falls through to Grammar.
        /// </summary>
        public static MistakeCategory GetCategoryByClass(string mistakeClass)
        {
            if (Properties.Settings.Default.EnhancementTypes.Contains(mistakeClass))
                return MistakeCategory.Enhancement;
            if (Properties.Settings.Default.SpellingTypes.Contains(mistakeClass))
                return MistakeCategory.Spelling;
            return MistakeCategory.Grammar;
        }

        public MistakeCategory Category
        {
            get
            {
                // Worked out once on first read. A later change to MistakeClass does not change
                // Category.
                if (!_category.HasValue)
                    _category = GetCategoryByClass(_mistakeClass);

                return _category.Value;
            }
        }

        private string[] _replacements;
        public string[] Replacements
        {
            get { return _replacements; }
            set { _replacements = value; }
        }

        private XSentence _sentence;
        public XSentence Sentence
        {
            get { return _sentence; }
            set { _sentence = value; }
        }

        private XMistakes _mistakes;
        public XMistakes Mistakes
        {
            get { return _mistakes; }
            set { _mistakes = value; }
        }

        public XMistake(XSentence sentence)
        {
            _sentence = sentence;
            // The sentence's text is copied here, so sentence must not be null.
            _originalSentenceText = sentence.Text;
        }

        public void Delete()
        {
            if (_mistakes != null)
            {
                // Delete also drops the mistake from its sentence's list. Ignore only removes it
                // from the collection, which leaves it in the sentence so UndoIgnore can add it
                // back.
                if (_sentence != null)
                    _sentence.Mistakes.Remove(this);
                _mistakes.Delete(this);
            }
        }

        public bool Ignore()
        {
            // Returns false when there is no owning collection, or when the collection's Delete
            // returns false.
            return _mistakes != null && _mistakes.Delete(this);
        }

        public void UndoIgnore()
        {
            if (_mistakes != null)
                _mistakes.Add(this);
        }

        private string _originalSentenceText;
        public string OriginalSentenceText
        {
            get { return _originalSentenceText; }
            set { _originalSentenceText = value; }
        }

        private object _tag;
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public bool IsIgnored()
        {
            // A mistake with no owning collection counts as ignored.
            return _mistakes == null || _mistakes.IsIgnored(this);
        }

        public bool SameAs(XMistake m)
        {
            // Only the start, class and caption are compared; the text and replacements are not. A
            // null m throws.
            return _start == m._start && _mistakeClass == m._mistakeClass && _caption == m._caption;
        }

        public List<XMistake> IgnoreAllMistakesOfSameType()
        {
            // Unlike Ignore, this has no null check, so it throws if Mistakes was never set.
            return _mistakes.IgnoreAllMistakesOfType(this);
        }

        public void UndoIgnoreAllMistakesOfSameType()
        {
            // The undo is matched by class name alone, not by this instance.
            _mistakes.UndoIgnoreAllMistakesOfType(MistakeClass);
        }
    }
}
