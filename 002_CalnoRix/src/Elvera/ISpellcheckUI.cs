/*
 * Declares the contract for a disposable spell-check interface. It receives the document checker,
 * plagiarism checker and mistakes, reports visibility changes, and shows state, progress and
 * disconnect messages with optional undo or reconnect callbacks. It also marks a review's start
 * and end and applies actions to individual mistakes.
 */
using System;
using System.Windows.Forms;

namespace Elvera {
    public interface ISpellcheckUI : IDisposable {
        bool InstanceVisible { get; set; }

        void SetDocChecker(IDocChecker docChecker);
        void SetPlagiarismChecker(IPlagiarismChecker plagiarismChecker);
        void SetMistakes(XMistakes mistakes);
        void Refresh();
        event EventHandler VisibilityChanged;
        void ShowStateMessage(string stateMessage, bool progress, bool fading,
            bool stopsFading, MethodInvoker undoAction);
        void ShowDisconnect(MethodInvoker reconnectAction);
        void ReviewStarted();
        void ReviewFinished(bool moveToNextMistake, string fadingMessage);
        void UpdateCheckFinishedState(bool checkFinished);
        void ShowNextActiveMistake();
        void DoAction(XMistake m, ContextMenuActions action, string replacement);
        SpellcheckControl SpellcheckControl { get; }
    }
}
