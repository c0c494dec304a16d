/*
 * Counts mistakes for one source and type, such as Word spelling, in each instance, while a static
 * dictionary shared by all instances keeps running totals keyed "Source\Type". Totals grow only
 * for keys seeded earlier by SetInitialTotalMistakesFound: AddMistakes adds to the total when the
 * key exists and otherwise only to the instance count.
 */
using System.Collections.Generic;

namespace Elvera
{
    public class XMistakeStatisticsCounter
    {
        public const string SourceWord = "Word";
        public const string SourceElvera = "Elvera";
        public const string TypeGrammar = "Grammar";
        public const string TypeSpelling = "Spelling";

        /// <summary>
        /// A capacity of 4 covers the two sources times the two types declared above.
        /// </summary>
        static private Dictionary<string, int> _mistakesFoundTotal = new Dictionary<string, int>(4);

        private int _mistakesFound = 0;
        private string _key;

        public int MistakesFound { get { return _mistakesFound; } }

        public int TotalMistakesFound
        {
            get
            {
                int mistakesCount = 0;
                _mistakesFoundTotal.TryGetValue(_key, out mistakesCount);
                return mistakesCount;
            }
        }

        static public void SetInitialTotalMistakesFound(
            string mistakeSource, string mistakeType, int mistakesCount)
        {
            string key = GetKey(mistakeSource, mistakeType);
            int mistakesCountCurrent;
            // Only the first seed for a key counts, and later calls for the same key are ignored.
            if (!_mistakesFoundTotal.TryGetValue(key, out mistakesCountCurrent))
            {
                _mistakesFoundTotal[key] = mistakesCount;
            }
        }

        public void AddMistakes(int newMistakesCount)
        {
            // Example: after seeding Elvera\Spelling with 5, AddMistakes(2) on its counter gives
            // MistakesFound 2 and a total of 7. Without the seed, the key stays absent and the
            // total reads 0.
            _mistakesFound += newMistakesCount;
            if (_mistakesFoundTotal.ContainsKey(_key))
            {
                _mistakesFoundTotal[_key] = _mistakesFoundTotal[_key] + newMistakesCount;
            }
        }

        static public string GetKey(string mistakeSource, string mistakeType)
        {
            return mistakeSource + "\\" + mistakeType;
        }

        public XMistakeStatisticsCounter(string mistakeSource, string mistakeType)
        {
            _key = GetKey(mistakeSource, mistakeType);
        }

        static public int MistakesFoundTotal(
            string mistakeSource, string mistakeType)
        {
            string key = GetKey(mistakeSource, mistakeType);
            int mistakesCount;
            if (!_mistakesFoundTotal.TryGetValue(key, out mistakesCount))
            {
                mistakesCount = 0;
            }
            return mistakesCount;
        }
    }
}
