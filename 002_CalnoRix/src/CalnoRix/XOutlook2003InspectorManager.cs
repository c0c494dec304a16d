using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Word;
using Elvera;

namespace CalnoRix
{
    /// <summary>
    /// Outlook 2003 component, which manages invoking of Outlook add-in user interface. 
    /// </summary>
    partial class XOutlook2003InspectorManager : IDisposable
    {
        /*===================================================================================*/
        /*=================> USER INTERFACE STUFF INDEPENDENT OF ADD IN TYPE <================*/
        /*===================================================================================*/
        #region User interface independent of application type
        /// <summary>
        /// Elvera command bar for Outlook 2003.
        /// </summary>
        XOffice2003CommandBar _outlookCommandBar;
        #endregion

        /// <summary>
        /// Instance of Outlook inspectors.
        /// </summary>
        private Inspectors _inspectors = null;
        /// <summary>
        /// Spellcheck method triggered by command bar buttons.
        /// </summary>
        private MethodInvoker _spellcheckAction = null;
        /// <summary>
        /// Login method triggered by command bar buttons.
        /// </summary>
        private MethodInvoker _loginAction = null;
        /// <summary>
        /// Does the execution of this method count as new inspector firing?
        /// </summary>
        private bool _firstInspectorRun = false;
        //-------------------------------------------------------
        #region Event handling
        //=======================================================
        /// <summary>
        /// Handle a new inspector being spawned. On first run set up UI.
        /// </summary>
        /// <param name="inspector">General inpector triggering the event.</param>
        private void _inspectors_NewInspector(Inspector inspector)
        {
            // Any exception from building the command bar is routed to the error manager rather
            // than thrown back into Outlook's event source.
            try
            {
                // The command bar is created only once, on the first inspector; later inspectors
                // reuse it and get no bar of their own.
                if (!_firstInspectorRun)
                {
                    //Assert no UI loaded yet
                    //----------------------------------------------
                    if (_outlookCommandBar == null)
                    {
                        // The actions are captured here, so both must be assigned before the first
                        // inspector opens or the buttons get whatever they held then.
                        _outlookCommandBar = new XOutlook2003CommandBar(inspector.CommandBars, _spellcheckAction, _loginAction);
                    }

                    // The flag is set even when a bar already existed, so this block never runs
                    // again.
                    _firstInspectorRun = true;
                }
            }
            catch (System.Exception ex)
            {
                // If construction throws, the flag stays false and the next new inspector tries
                // again.
                XErrorManager.Instance.ShowError(ex);
            }
        }
        #endregion
    }
}
