/*
 * Groups mistakes into three lists, for grammar, spelling and enhancement, each built from its own
 * settings value and given a back-reference to this owner. Add, Delete and the ignore operations
 * route by a mistake's category to the matching list, so a mistake whose category is none of the
 * three is not stored and Delete returns false for it. Enumeration yields grammar, then spelling,
 * then enhancement entries, and GetNotIgnored and IsIgnored both work through that enumeration.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Web;
using System.Linq;
using Elvera.Properties;

namespace Elvera
{
    /// <summary>
    /// Represents list of XMistake objects grouped by category
    /// </summary>
    public class XMistakes : IEnumerable<XMistake>
    {
        /// <summary>
        /// Assigned only in the constructor, so the three lists exist for the whole life of the
        /// object.
        /// </summary>
        private XMistakeTypesList _grammarMistakes;
        private XMistakeTypesList _spellingMistakes;
        private XMistakeTypesList _enhancementMistakes;

        public XMistakeTypesList SpellingMistakes { get { return _spellingMistakes; } }
        public XMistakeTypesList GrammarMistakes { get { return _grammarMistakes; } }
        public XMistakeTypesList EnhancementMistakes { get { return _enhancementMistakes; } }

        public XMistakes()
        {
            _grammarMistakes = new XMistakeTypesList(Settings.Default.GrammarTypes, this, MistakeCategory.Grammar);
            _spellingMistakes = new XMistakeTypesList(Settings.Default.SpellingTypes, this, MistakeCategory.Spelling);
            _enhancementMistakes = new XMistakeTypesList(Settings.Default.EnhancementTypes, this, MistakeCategory.Enhancement);
        }

        public void Add(XMistake m)
        {
            // The back-reference is set before the category check, so even a mistake that no list
            // accepts still points at this collection.
            m.Mistakes = this;

            if (m.Category == MistakeCategory.Grammar) _grammarMistakes.Add(m);
            else if (m.Category == MistakeCategory.Spelling) _spellingMistakes.Add(m);
            else if (m.Category == MistakeCategory.Enhancement) _enhancementMistakes.Add(m);
        }
        public bool Delete(XMistake m)
        {
            if (m.Category == MistakeCategory.Grammar) return _grammarMistakes.Remove(m);
            else if (m.Category == MistakeCategory.Spelling) return _spellingMistakes.Remove(m);
            if (m.Category == MistakeCategory.Enhancement) return _enhancementMistakes.Remove(m);
            return false;
        }

        /// <summary>
        /// Ignores all mistakes of the specified type
        /// </summary>
        /// <returns>List of updated text mistakes</returns>
        public List<XMistake> IgnoreAllMistakesOfType(XMistake m)
        {
            List<XMistake> updatedMistakes = null;
            // Stays null when the category matches none of the three lists, so callers get null
            // rather than an empty list.
            if (m.Category == MistakeCategory.Grammar) updatedMistakes = _grammarMistakes.IgnoreAllMistakesOfType(m.MistakeClass);
            else if (m.Category == MistakeCategory.Spelling) updatedMistakes = _spellingMistakes.IgnoreAllMistakesOfType(m.MistakeClass);
            else if (m.Category == MistakeCategory.Enhancement) updatedMistakes = _enhancementMistakes.IgnoreAllMistakesOfType(m.MistakeClass);
            return updatedMistakes;
        }
        public void UndoIgnoreAllMistakesOfType(string mistakeClass)
        {
            // Only the class name is available here, so the category is looked up from it to pick
            // the list.
            var c = XMistake.GetCategoryByClass(mistakeClass);

            if (c == MistakeCategory.Grammar) _grammarMistakes.UndoIgnoreAllMistakesOfType(mistakeClass);
            else if (c == MistakeCategory.Spelling) _spellingMistakes.UndoIgnoreAllMistakesOfType(mistakeClass);
            else if (c == MistakeCategory.Enhancement) _enhancementMistakes.UndoIgnoreAllMistakesOfType(mistakeClass);
        }

        public IEnumerator<XMistake> GetEnumerator()
        {
            foreach (var m in _grammarMistakes) yield return m;
            foreach (var m in _spellingMistakes) yield return m;
            foreach (var m in _enhancementMistakes) yield return m;
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Keeps this collection's enumeration order and only entries of mistakesList that some
        /// list still yields; Contains scans mistakesList for each entry.
        /// </summary>
        public List<XMistake> GetNotIgnored(List<XMistake> mistakesList)
        {
            List<XMistake> res = new List<XMistake>();

            foreach (var m in this)
            {
                if (mistakesList.Contains(m)) res.Add(m);
            }

            return res;
        }

        public bool IsIgnored(XMistake mistake)
        {
            foreach (var m in this)
            {
                // Compared with ==, while GetNotIgnored matches through List.Contains; a mistake
                // that was never added also yields true.
                if (m == mistake) return false;
            }

            return true;
        }
    }

}
