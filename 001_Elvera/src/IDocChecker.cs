/*
 * Defines the context-menu actions on a mistake and the contract a document host implements for
 * mistake highlighting, ignoring, replacing, reading text and mistake counters.
 */
using System.Windows.Forms;

namespace Elvera
{
    public enum ContextMenuActions
    {
        Navigate,
        Replace,
        Ignore,
        IgnoreAll
    }
    public interface IDocChecker
    {
        void SetCurrentTypesList(XMistakeTypesList mistakeTypesList);
        void SetDisplayedMistake(XMistake mistake);
        string GetDocText(int charsCount);
        void PostIgnore(XMistake mistake);
        void PostAddToDictionary(XMistake mistake);
        /// <summary>
        /// Unlike the other Post methods, this one takes a callback to run when the ignore-all
        /// finishes.
        /// </summary>
        void PostIgnoreAll(XMistake m, MethodInvoker ignoreAllFinished);
        void PostReplace(XMistake m, string replacementText);
        void PostHighlightMistake(XMistake m, bool scrollToView, int y);
        XMistakeStatisticsCounterPair GrammarMistakesCounterPair { get; }
        XMistakeStatisticsCounterPair SpellingMistakesCounterPair { get; }
    }
}
