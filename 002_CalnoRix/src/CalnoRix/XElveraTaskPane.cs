/*
 * Shows a spellcheck control inside an Office custom task pane and keeps the two in step. The
 * constructor creates a hidden pane with the saved width; when the pane's visibility changes, the
 * handler copies the state to the SpellcheckControl and raises VisibilityChanged. A flag set
 * during that handler makes InstanceVisible ignore writes, so a VisibilityChanged subscriber that
 * sets it cannot write back into the pane. Dispose saves a changed width and deletes the pane.
 */
using System;
using System.Windows.Forms;

using Microsoft.Office.Interop.Word;

using Elvera;

namespace CalnoRix
{
    class XElveraTaskPane : ISpellcheckUI, IDisposable
    {
        private Ui2007.Office.CustomTaskPane _taskPane;

        public XElveraTaskPane(Ui2007.Office.ICTPFactory ctpFactory, Object parentWindow)
        {
            _taskPane = ctpFactory.CreateCTP("Gmammarly.Pane", "Elvera", parentWindow);
            _taskPane.Width = Properties.Settings.Default.TaskPaneWidth;
            // The dock position cannot be changed; the pane stays where it was created.
            _taskPane.DockPositionRestrict = Ui2007.Office.MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoChange;
            _taskPane.Visible = false;
            _taskPane.VisibleStateChange +=new Ui2007.Office._CustomTaskPaneEvents_VisibleStateChangeEventHandler(_taskPane_VisibleStateChange);
        }

        private bool _visibleChangeEventHandlerIsActive = false;
        void _taskPane_VisibleStateChange(Ui2007.Office.CustomTaskPane CustomTaskPaneInst)
        {
            try
            {
                _visibleChangeEventHandlerIsActive = true;
                SpellcheckControl.Visible = _taskPane.Visible;
                if (VisibilityChanged != null)
                {
                    VisibilityChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                // Errors from the control or from subscribers are reported here rather than thrown
                // back into Office's event call.
                XErrorManager.Instance.ShowError(ex);
            }
            finally
            {
                // Cleared even after an error; otherwise the InstanceVisible setter would drop
                // every later write.
                _visibleChangeEventHandlerIsActive = false;
            }
        }

        public bool InstanceVisible
        {
            get
            {
                return (_taskPane != null) ? _taskPane.Visible : false;
            }

            // Writes are dropped while the visibility handler runs, since the pane already holds
            // the new state then.
            set
            {
                if (_taskPane != null && !_visibleChangeEventHandlerIsActive)
                {
                    _taskPane.Visible = value;
                }
            }
        }

        public SpellcheckControl SpellcheckControl
        {
            get
            {
                // Throws if the pane's content is not a ElveraControl, or after Dispose has set
                // _taskPane to null.
                return ((ElveraControl)(_taskPane.ContentControl)).SpellcheckControl;
            }
        }

        public void Dispose()
        {
            if (_taskPane != null)
            {
                try
                {
                    // The settings are saved only when the width differs from the stored value.
                    if (Properties.Settings.Default.TaskPaneWidth != _taskPane.Width)
                    {
                        Properties.Settings.Default.TaskPaneWidth = _taskPane.Width;
                        Properties.Settings.Default.Save();
                    }

                    _taskPane.Delete();
                }
                catch { }
                // Cleared even if saving or deleting failed, so a second Dispose does nothing.
                _taskPane = null;
            }
        }

        public void Refresh()
        {
        }

        public event EventHandler VisibilityChanged;
    }
}
