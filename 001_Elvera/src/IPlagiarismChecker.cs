/*
 * Defines plagiarism-check outcomes and the contract for running, cancelling and displaying a
 * plagiarism check on a document.
 */
using System;

namespace Elvera
{
    public enum PlagiarismCheckResult
    {
        Error,
        Checked,
        Cancelled,
        TextChanged,
        NotStarted,
        LimitsReached
    }
    public interface IPlagiarismChecker
    {
        int GetDocumentLength();
        /// <summary>
        /// The result is delivered through the callback instead of a return value.
        /// </summary>
        void CheckPlagiarism(Action<XPlagiarisms> checkFinished);
        void CancelPlagiarismCheck();
        void ShowPlagiarisms(XPlagiarisms plagiarisms);
        void HighlightPlagiarism(XPlagiarism plagiarism, int yToScroll);
    }
}
