// Stand-in for the check service's text checker: finds spelling, grammar and word-choice
// mistakes by plain rules, with the word list of Debian's wamerican and the thesaurus of
// Debian's mythes-en-us. The "class" names are the ones in Elvera's Settings
// (GrammarTypes, SpellingTypes, EnhancementTypes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace CheckServer
{
    /// <summary>One mistake as XSentence.ReadMistake reads it ("s" must come before "e").</summary>
    public class Mistake
    {
        [JsonProperty("s")] public int Start;
        [JsonProperty("e")] public int End;
        [JsonProperty("class")] public string Class;
        [JsonProperty("caption")] public string Caption;
        [JsonProperty("description")] public string Description;
        [JsonProperty("shortDescription")] public string ShortDescription;
        [JsonProperty("categoryTitle")] public string CategoryTitle;
        [JsonProperty("replacements")] public string[] Replacements;
    }

    public static class Checker
    {
        public const string WordListPath = "/usr/share/dict/american-english";
        public const string ThesaurusPath = "/usr/share/mythes/th_en_US_v2";

        // Overused words and the part of speech their synonyms are taken from.
        static readonly Dictionary<string, string> OverusedWords = new Dictionary<string, string>
        {
            { "very", "(adv)" }, { "really", "(adv)" }, { "good", "(adj)" }, { "bad", "(adj)" },
            { "big", "(adj)" }, { "nice", "(adj)" }, { "get", "(verb)" }, { "thing", "(noun)" },
        };
        static readonly string[] VowelSoundPrefixes = { "hour", "honest", "honor", "honour", "heir" };
        static readonly string[] ConsonantSoundPrefixes = { "uni", "use", "usu", "uti", "eu", "one", "once", "ure" };
        static readonly string[] UniVowelSound = { "unin", "unim", "unid" }; // uninformed, unimportant...

        static readonly Regex WordRegex = new Regex(@"\p{L}+(?:['’]\p{L}+)*");

        static HashSet<string> _words;
        static Dictionary<int, List<string>> _wordsByLength;
        static Dictionary<string, string[]> _synonyms;
        static readonly object _loadLock = new object();

        public static void Load()
        {
            lock (_loadLock)
            {
                if (_words != null)
                    return;
                var words = new HashSet<string>(File.ReadAllLines(WordListPath).Where(w => w.Length > 0));
                _wordsByLength = words.Where(w => w.IndexOf('\'') < 0).GroupBy(w => w.Length)
                    .ToDictionary(g => g.Key, g => g.ToList());
                _synonyms = LoadSynonyms();
                _words = words;
            }
        }

        /// <summary>Reads the synonyms of the overused words: the .idx gives each entry's byte offset in the .dat.</summary>
        static Dictionary<string, string[]> LoadSynonyms()
        {
            var result = new Dictionary<string, string[]>();
            var offsets = new Dictionary<string, long>();
            foreach (string line in File.ReadLines(ThesaurusPath + ".idx"))
            {
                int bar = line.LastIndexOf('|');
                if (bar > 0 && OverusedWords.ContainsKey(line.Substring(0, bar)))
                    offsets[line.Substring(0, bar)] = long.Parse(line.Substring(bar + 1));
            }
            using (var fs = new FileStream(ThesaurusPath + ".dat", FileMode.Open, FileAccess.Read))
            {
                foreach (var entry in offsets)
                {
                    fs.Seek(entry.Value, SeekOrigin.Begin);
                    var reader = new StreamReader(fs, Encoding.UTF8, false, 4096);
                    int meanings = int.Parse(reader.ReadLine().Split('|')[1]);
                    var plain = new List<string>();
                    var similar = new List<string>();
                    for (int i = 0; i < meanings; i++)
                    {
                        string[] terms = reader.ReadLine().Split('|');
                        if (terms[0] != OverusedWords[entry.Key])
                            continue;
                        foreach (string term in terms.Skip(1))
                        {
                            if (!term.Contains(" ("))
                                plain.Add(term);
                            else if (term.EndsWith(" (similar term)"))
                                similar.Add(term.Substring(0, term.Length - " (similar term)".Length));
                        }
                    }
                    result[entry.Key] = plain.Concat(similar)
                        .Where(t => t != entry.Key && t.IndexOf(' ') < 0).Distinct().Take(6).ToArray();
                }
            }
            return result;
        }

        struct Word
        {
            public int Start, End;
            public string Text;
        }

        public static List<Mistake> Check(string text)
        {
            Load();
            var words = WordRegex.Matches(text).Cast<Match>()
                .Select(m => new Word { Start = m.Index, End = m.Index + m.Length, Text = m.Value }).ToList();
            var result = new List<Mistake>();
            for (int i = 0; i < words.Count; i++)
            {
                Word w = words[i];
                string lower = w.Text.ToLowerInvariant();
                string between = i > 0 ? text.Substring(words[i - 1].End, w.Start - words[i - 1].End) : null;

                if (!IsKnown(w.Text))
                    result.Add(Make(w.Start, w.End, "Misspelling", "Misspelled word", "Misspelled words",
                        "\"" + w.Text + "\" is not in the dictionary.", Suggest(w.Text)));

                if (i > 0 && between.Trim().Length == 0 && lower == words[i - 1].Text.ToLowerInvariant())
                    result.Add(Make(words[i - 1].Start, w.End, "RepeatedWord", "Repeated word", "Repeated words",
                        "The word \"" + w.Text + "\" is written twice in a row.", new[] { words[i - 1].Text }));

                if ((lower == "a" || lower == "an") && i + 1 < words.Count
                    && text.Substring(w.End, words[i + 1].Start - w.End).Trim().Length == 0)
                {
                    string right = StartsWithVowelSound(words[i + 1].Text) ? "an" : "a";
                    if (lower != right)
                        result.Add(Make(w.Start, w.End, "Article", "Wrong article", "Articles",
                            "Use \"an\" before a vowel sound and \"a\" before a consonant sound: " + right + " " + words[i + 1].Text + ".",
                            new[] { MatchCase(right, w.Text) }));
                }

                bool sentenceStart = i == 0 ? !text.Substring(0, w.Start).Any(char.IsLetterOrDigit)
                    : words[i - 1].Text.Length > 1 && Regex.IsMatch(between, @"^\W*[.!?]\W*\s\W*$");
                if (sentenceStart && char.IsLower(w.Text[0]))
                    result.Add(Make(w.Start, w.End, "Capitalization", "Sentence starts in lower case", "Capitalization",
                        "A sentence starts with a capital letter.", new[] { char.ToUpper(w.Text[0]) + w.Text.Substring(1) }));

                if (_synonyms.TryGetValue(lower, out string[] synonyms) && synonyms.Length > 0)
                    result.Add(Make(w.Start, w.End, "OverusedWord", "Overused word", "Synonym Suggestions",
                        "\"" + w.Text + "\" is overused; a more precise word may fit better.",
                        synonyms.Select(s => MatchCase(s, w.Text)).Distinct().ToArray()));
            }
            return result;
        }

        static Mistake Make(int s, int e, string cls, string caption, string title, string description, string[] replacements)
        {
            return new Mistake
            {
                Start = s, End = e, Class = cls, Caption = caption, CategoryTitle = title,
                ShortDescription = description, Description = "<p><b>" + caption + "</b></p><p>" + System.Web.HttpUtility.HtmlEncode(description) + "</p>",
                Replacements = replacements,
            };
        }

        static bool IsKnown(string word)
        {
            word = word.Replace('’', '\'');
            return _words.Contains(word) || _words.Contains(word.ToLowerInvariant())
                || (char.IsUpper(word[0]) && _words.Contains(word.Substring(0, 1) + word.Substring(1).ToLowerInvariant()));
        }

        static bool StartsWithVowelSound(string word)
        {
            string w = word.ToLowerInvariant();
            if (VowelSoundPrefixes.Any(w.StartsWith) || UniVowelSound.Any(w.StartsWith))
                return true;
            if (ConsonantSoundPrefixes.Any(w.StartsWith))
                return false;
            return "aeiou".IndexOf(w[0]) >= 0;
        }

        /// <summary>Nearest words of the list by edit distance: at most 1 edit for short words, 2 otherwise.</summary>
        public static string[] Suggest(string word)
        {
            Load();
            string lower = word.ToLowerInvariant();
            int max = lower.Length <= 4 ? 1 : 2;
            var found = new List<Tuple<int, string>>();
            for (int len = lower.Length - max; len <= lower.Length + max; len++)
            {
                if (!_wordsByLength.TryGetValue(len, out List<string> bucket))
                    continue;
                foreach (string candidate in bucket)
                {
                    int d = Distance(lower, candidate.ToLowerInvariant(), max);
                    if (d <= max)
                        found.Add(Tuple.Create(d, candidate));
                }
            }
            return found
                .OrderBy(t => t.Item1)
                .ThenBy(t => char.IsUpper(t.Item2[0]) ? 1 : 0)       // common words before names
                .ThenBy(t => Sorted(t.Item2.ToLowerInvariant()) == Sorted(lower) ? 0 : 1)  // swapped letters first
                .ThenByDescending(t => CommonPrefix(t.Item2.ToLowerInvariant(), lower))
                .ThenBy(t => Math.Abs(t.Item2.Length - lower.Length))
                .ThenBy(t => t.Item2, StringComparer.Ordinal)
                .Select(t => MatchCase(t.Item2, word)).Distinct().Take(5).ToArray();
        }

        static string Sorted(string s)
        {
            return new string(s.OrderBy(c => c).ToArray());
        }

        static int CommonPrefix(string a, string b)
        {
            int n = 0;
            while (n < a.Length && n < b.Length && a[n] == b[n])
                n++;
            return n;
        }

        /// <summary>Optimal string alignment distance (Levenshtein plus swaps of neighbours), stops past max.</summary>
        static int Distance(string a, string b, int max)
        {
            var d = new int[a.Length + 1, b.Length + 1];
            for (int i = 0; i <= a.Length; i++) d[i, 0] = i;
            for (int j = 0; j <= b.Length; j++) d[0, j] = j;
            for (int i = 1; i <= a.Length; i++)
            {
                int rowMin = int.MaxValue;
                for (int j = 1; j <= b.Length; j++)
                {
                    int cost = a[i - 1] == b[j - 1] ? 0 : 1;
                    int v = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + cost);
                    if (i > 1 && j > 1 && a[i - 1] == b[j - 2] && a[i - 2] == b[j - 1])
                        v = Math.Min(v, d[i - 2, j - 2] + 1);
                    d[i, j] = v;
                    rowMin = Math.Min(rowMin, v);
                }
                if (rowMin > max)
                    return rowMin;
            }
            return d[a.Length, b.Length];
        }

        /// <summary>Gives the replacement the case of the word it replaces: "TEH" -> "THE", "Teh" -> "The".</summary>
        static string MatchCase(string replacement, string word)
        {
            if (word.Length > 1 && word.All(c => !char.IsLower(c)))
                return replacement.ToUpperInvariant();
            if (char.IsUpper(word[0]))
                return char.ToUpperInvariant(replacement[0]) + replacement.Substring(1);
            return replacement;
        }
    }
}
