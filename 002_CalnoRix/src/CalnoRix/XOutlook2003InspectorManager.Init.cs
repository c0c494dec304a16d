using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;

namespace CalnoRix
{
    partial class XOutlook2003InspectorManager
    {
        /// <summary>
        /// Waits for the first inspector to put the command bar there; the actions are what its
        /// buttons run.
        /// </summary>
        public XOutlook2003InspectorManager(Inspectors inspectors, MethodInvoker spellcheckAction, MethodInvoker loginAction)
        {
            _inspectors = inspectors;
            _spellcheckAction = spellcheckAction;
            _loginAction = loginAction;
            _inspectors.NewInspector += new InspectorsEvents_NewInspectorEventHandler(_inspectors_NewInspector);
        }

        /// <summary>
        /// The inspectors object is the add-in's, so it is only let go here, not released.
        /// </summary>
        public void Dispose()
        {
            if (_inspectors != null)
            {
                _inspectors.NewInspector -= new InspectorsEvents_NewInspectorEventHandler(_inspectors_NewInspector);
                _inspectors = null;
            }
            if (_outlookCommandBar != null)
            {
                _outlookCommandBar.Dispose();
                _outlookCommandBar = null;
            }
        }
    }
}
