/*
 * Groups a Word counter and an Elvera counter for the same mistake type, so one AddMistakes call
 * updates both and then raises MistakesCountChanged with the pair as sender. Visibility of the
 * grammar and spelling statistics is static and shared by every pair: grammar starts hidden and
 * spelling shown. Each visibility setter raises the static VisibilityChanged with a null sender,
 * even when the value does not change. Both events keep their handlers in explicit delegate fields
 * and raise them after a null check.
 */
using System;

namespace Elvera
{
    public class XMistakeStatisticsCounterPair
    {
        /// <summary>
        /// Because this delegate is static, it keeps its subscribers referenced until they
        /// unsubscribe.
        /// </summary>
        static private EventHandler _visibilityChangedHandler = null;
        static private bool _grammarMistakeStatisticsVisible = false;
        static private bool _spellingMistakeStatisticsVisible = true;

        private XMistakeStatisticsCounter _wordMistakeStatisticsCounter;
        private XMistakeStatisticsCounter _elveraMistakeStatisticsCounter;

        private EventHandler _mistakesCountChangedHandler;

        public XMistakeStatisticsCounter WordMistakeStatisticsCounter
        {
            get { return _wordMistakeStatisticsCounter; }
        }

        public XMistakeStatisticsCounter ElveraMistakeStatisticsCounter
        {
            get { return _elveraMistakeStatisticsCounter; }
        }

        public void AddMistakes(int wordMistakesCount, int elveraMistakesCount)
        {
            // Both counters are updated before the event fires, so handlers see the new instance
            // counts and totals.
            _wordMistakeStatisticsCounter.AddMistakes(wordMistakesCount);
            _elveraMistakeStatisticsCounter.AddMistakes(elveraMistakesCount);

            if (_mistakesCountChangedHandler != null)
            {
                _mistakesCountChangedHandler(this, EventArgs.Empty);
            }
        }

        public event EventHandler MistakesCountChanged
        {
            add { _mistakesCountChangedHandler += value; }
            remove { _mistakesCountChangedHandler -= value; }
        }

        public XMistakeStatisticsCounterPair(string mistakeType)
        {
            // The two counters share mistakeType and differ only in source, so they use separate
            // keys in the shared totals dictionary.
            _wordMistakeStatisticsCounter = new XMistakeStatisticsCounter(
                XMistakeStatisticsCounter.SourceWord, mistakeType);
            _elveraMistakeStatisticsCounter = new XMistakeStatisticsCounter(
                XMistakeStatisticsCounter.SourceElvera, mistakeType);
        }

        static public event EventHandler VisibilityChanged
        {
            add { _visibilityChangedHandler += value; }
            remove { _visibilityChangedHandler -= value; }
        }

        static public bool GrammarMistakeStatisticsVisible
        {
            get { return _grammarMistakeStatisticsVisible; }
            set
            {
                _grammarMistakeStatisticsVisible = value;
                if (_visibilityChangedHandler != null)
                {
                    _visibilityChangedHandler(null, EventArgs.Empty);
                }
            }
        }

        static public bool SpellingMistakeStatisticsVisible
        {
            get { return _spellingMistakeStatisticsVisible; }
            set
            {
                _spellingMistakeStatisticsVisible = value;
                if (_visibilityChangedHandler != null)
                {
                    _visibilityChangedHandler(null, EventArgs.Empty);
                }
            }
        }
    }
}
