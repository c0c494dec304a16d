using System;
using System.Collections.Generic;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace CalnoRix
{
    /// <summary>
    /// Ties an Outlook inspector to the checker of its mail editor. When the inspector closes, the
    /// checker reports its document closed, so XDocCheckers drops and disposes it.
    /// </summary>
    class XInspector
    {
        /// <summary>
        /// Keeps the registered inspectors, and so their event hooks, alive until they close.
        /// </summary>
        private static List<XInspector> _inspectors = new List<XInspector>();

        private Outlook.Inspector _inspector;
        private XDocChecker _docChecker;

        private XInspector(Outlook.Inspector inspector, XDocChecker docChecker)
        {
            _inspector = inspector;
            _docChecker = docChecker;
            ((Outlook.InspectorEvents_10_Event)_inspector).Close += new Outlook.InspectorEvents_10_CloseEventHandler(_inspector_Close);
        }

        public static void RegisterInspector(Outlook.Inspector inspector, XDocChecker docChecker, bool isOffice2003Manager)
        {
            // Both kinds of pane (task pane or floating form, isOffice2003Manager) close with the
            // checker, so the flag needs no handling of its own.
            _inspectors.Add(new XInspector(inspector, docChecker));
        }

        private void _inspector_Close()
        {
            ((Outlook.InspectorEvents_10_Event)_inspector).Close -= new Outlook.InspectorEvents_10_CloseEventHandler(_inspector_Close);
            _inspectors.Remove(this);
            _docChecker.Close();
        }
    }
}
