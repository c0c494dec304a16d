using System;
using System.Collections.Generic;
using Elvera;
using Microsoft.Office.Interop.Word;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace CalnoRix
{
    /// <summary>
    /// Represents collection of XDocCheckers.
    /// </summary>
    internal class XDocCheckers : IDisposable
    {
        /// <summary>
        /// Dictionary of document checkers for document.
        /// </summary>
        private Dictionary<Document, XDocChecker> _docCheckers = new Dictionary<Document, XDocChecker>();

        /// <summary>
        /// Get document checker for a document.
        /// </summary>
        /// <param name="doc">Associated document.</param>
        /// <returns>Document checker for the document.</returns>
        public XDocChecker this[Document doc]
        {
            // Returns null, not an exception, for a document that has no registered checker.
            get
            {
                XDocChecker docChecker = null;
                // TryGetValue leaves docChecker at its default null when the key is absent.
                _docCheckers.TryGetValue(doc, out docChecker);
                return docChecker;
            }
        }
        /// <summary>
        /// Create new doc checker for document and register it.
        /// </summary>
        /// <param name="doc">Associated document.</param>
        /// <param name="buttonInvalidateNeeded">This callback is invoked, when invalidating buttons is needed. Can be null.</param>
        /// <returns>Reference to the newly created document checker.</returns>
        public XDocChecker AddDoc(Document doc, MethodInvoker buttonInvalidateNeeded, String genre, Rectangle windowBounds, ISpellcheckUI spellcheckUI)
        {
            // Registering the same document again replaces the old checker in the map without
            // disposing it, and its DocClosed handler stays attached.
            XDocChecker docChecker = new XDocChecker(doc, buttonInvalidateNeeded, genre, windowBounds, spellcheckUI);
            _docCheckers[doc] = docChecker;
            // The handler is attached after insertion so a close always finds its entry to remove.
            docChecker.DocClosed += new EventHandler(DocClosed);
            return docChecker;
        }
        /// <summary>
        /// Eventhandler for doc checker's 'Closed' event.
        /// </summary>
        /// <param name="sender">Object, which issued the event.</param>
        /// <param name="args">Arguments.</param>
        private void DocClosed(object sender, EventArgs args)
        {
            XLogger.LogMessage("DocClosed");                                                //LOG

            // Only XDocChecker instances raise this event, so the cast holds; the map entry is
            // removed before disposal.
            XDocChecker docChecker = (XDocChecker)sender;
            _docCheckers.Remove(docChecker.Doc);
            docChecker.Dispose();
        }

        #region IDisposable Members

        /// <summary>
        /// Disposal does not clear the map or detach the DocClosed handlers.
        /// </summary>
        public void Dispose()
        {
            // Dispose doc checkers
            //--------------------
            XDocChecker[] docCheckers = new XDocChecker[_docCheckers.Count];
            // Values are copied first because disposing a checker may raise DocClosed, which
            // removes from the map and would break a live enumeration.
            _docCheckers.Values.CopyTo(docCheckers, 0);
            foreach (XDocChecker docChecker in docCheckers)
            {
                docChecker.Dispose();
            }
        }

        #endregion

        public int Count
        {
            get
            {
                return _docCheckers.Count;
            }
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (XDocChecker docChecker in _docCheckers.Values)
            {
                // Lists one document name per line, for logging; an empty collection yields an
                // empty string.
                stringBuilder.AppendLine(docChecker.Doc.Name);
            }
            return stringBuilder.ToString();
        }
    }
}
