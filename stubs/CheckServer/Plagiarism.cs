// Stand-in for the check service's plagiarism search: compares the text with the source texts
// in the stand-in's data folder (sources/*.txt, first line = title) and answers every run of
// at least five consecutive words that a source holds (case and punctuation ignored).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace CheckServer
{
    public class Plagiarism
    {
        public const int MinRun = 5;

        class Source
        {
            public string Title;
            public HashSet<string> Runs;
        }

        static readonly Regex WordRegex = new Regex(@"[\p{L}\p{N}]+(?:['’][\p{L}]+)*");
        readonly List<Source> _sources = new List<Source>();

        public Plagiarism(string sourcesFolder)
        {
            if (!Directory.Exists(sourcesFolder))
                return;
            foreach (string file in Directory.GetFiles(sourcesFolder, "*.txt").OrderBy(f => f))
            {
                string[] lines = File.ReadAllLines(file);
                var words = Words(string.Join("\n", lines.Skip(1))).Select(m => m.Item3).ToList();
                var runs = new HashSet<string>();
                for (int i = 0; i + MinRun <= words.Count; i++)
                    runs.Add(string.Join(" ", words.Skip(i).Take(MinRun)));
                _sources.Add(new Source { Title = lines[0].Trim(), Runs = runs });
            }
        }

        /// <summary>(start, end, normalized word) of each word of the text.</summary>
        static List<Tuple<int, int, string>> Words(string text)
        {
            return WordRegex.Matches(text).Cast<Match>()
                .Select(m => Tuple.Create(m.Index, m.Index + m.Length, m.Value.ToLowerInvariant().Replace("'", "").Replace("’", "")))
                .ToList();
        }

        /// <summary>The matches as XPlagiarisms.ReadPlagiarism reads them: s, e index the text; description names the source.</summary>
        public List<Dictionary<string, object>> Find(string text)
        {
            var words = Words(text);
            var result = new List<Dictionary<string, object>>();
            foreach (Source source in _sources)
            {
                var covered = new bool[words.Count];
                for (int i = 0; i + MinRun <= words.Count; i++)
                {
                    if (source.Runs.Contains(string.Join(" ", words.Skip(i).Take(MinRun).Select(w => w.Item3))))
                        for (int k = i; k < i + MinRun; k++)
                            covered[k] = true;
                }
                for (int i = 0; i < words.Count; i++)
                {
                    if (!covered[i])
                        continue;
                    int j = i;
                    while (j + 1 < words.Count && covered[j + 1])
                        j++;
                    result.Add(new Dictionary<string, object>
                    {
                        { "s", words[i].Item1 },
                        { "e", words[j].Item2 },
                        { "description", source.Title + ": " + (j - i + 1) + " words in a row match this source" },
                    });
                    i = j;
                }
            }
            return result;
        }
    }
}
