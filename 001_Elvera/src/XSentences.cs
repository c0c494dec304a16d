/*
 * Groups sentences by story index in a sorted map and flattens them in ascending index order for
 * listing, bulk actions and text output. Every map access locks the instance, and flattening
 * rewinds each story list with ResetToFirst before reading it with Next until null.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Elvera
{
    public class XSentences {

        private SortedDictionary<int, XSentenceList> _stories = new SortedDictionary<int, XSentenceList>();
        /// <summary>
        /// A story index that has never been read gets a new empty list, so merely reading an index
        /// adds it.
        /// </summary>
        public XSentenceList this[int storyIndex] {
            get {
                XSentenceList storySentences = null;
                lock(this) {
                    if (!_stories.TryGetValue(storyIndex, out storySentences)) {
                        storySentences = new XSentenceList();
                        _stories[storyIndex] = storySentences;
                    }
                }
                return storySentences;
            }
        }

        public XSentences() {}

        public List<XSentence> ToList() {
            List<XSentence> ss = null;

            lock (this) {
                ss = new List<XSentence>();

                foreach (KeyValuePair<int, XSentenceList> kv in _stories) {
                    XSentenceList sentencesInStory = kv.Value;
                    sentencesInStory.ResetToFirst();
                    XSentence s = null;
                    while ((s = sentencesInStory.Next()) != null) {
                        ss.Add(s);
                    }
                }

                return ss;
            }
        }

        public void Apply(Action<XSentence> action) {
            List<XSentence> ss = null;
            lock (this) {
                // ToList takes the same lock again, which a C# lock allows on the same thread; the
                // action runs while the lock is held.
                ss = ToList();
                foreach (XSentence s in ss) {
                    action(s);
                }
            }
        }

        public void Remove(XSentence s) {
            lock (this) {
                // The story's list must already exist, since this dictionary lookup throws
                // KeyNotFoundException for an unknown index.
                _stories[s.StoryIndex].Remove(s);
            }
        }

        public override string ToString() {
            List<XSentence> ss = ToList();
            // Reserves about 150 characters per sentence, e.g. 1500 for 10 sentences.
            StringBuilder sb = new StringBuilder(ss.Count * 150);
            foreach (XSentence s in ss) {
                sb.Append(s.ToString());
            }
            return sb.ToString();
        }
    }
}
