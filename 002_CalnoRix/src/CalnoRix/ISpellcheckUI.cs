using System;

namespace CalnoRix
{
    /// <summary>
    /// Spellcheck UI, to view spellcheck results.
    /// </summary>
    interface ISpellcheckUI : IDisposable
    {
        /// <summary>
        /// Is instance visible.
        /// </summary>
        bool InstanceVisible { get; set; }
        /// <summary>
        /// Spellcheck control that appears in the window.
        /// </summary>
        Elvera.SpellcheckControl SpellcheckControl { get; }

        /// <summary>
        /// Refresh contained SpellcheckControl.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Raised when control visibility changes.
        /// </summary>
        event EventHandler VisibilityChanged;
    }
}
