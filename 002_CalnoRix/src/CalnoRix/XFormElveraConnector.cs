/*
 * Keeps one spellcheck control that starts out hidden and fills its host, and shows it in a
 * FormElveraPane window that is created only when InstanceVisible is set to true. Setting
 * InstanceVisible to false closes that window. Any change in the control's visibility raises
 * VisibilityChanged, and hiding the control also drops the window reference. Refresh passes the
 * control to the open window again, and Dispose closes a shown window and then disposes the
 * control.
 */
using System;
using System.Windows.Forms;

namespace CalnoRix {
  //It is created for connecting spellcheck control with FormElveraPane instance
  internal class XFormElveraConnector : ISpellcheckUI, IDisposable {
    private Elvera.SpellcheckControl _spellcheckControl;
    private FormElveraPane _form;
    /// <summary>
    /// Makes repeated Dispose calls dispose the control only once.
    /// </summary>
    private bool _disposed = false;

    public XFormElveraConnector() {
      _spellcheckControl = new Elvera.SpellcheckControl();
      _spellcheckControl.Dock = DockStyle.Fill;
      _spellcheckControl.Visible = false;
      _spellcheckControl.VisibleChanged += new EventHandler(_spellcheckControl_VisibleChanged);
    }

    void _spellcheckControl_VisibleChanged(object sender, EventArgs e) {
      if (!_spellcheckControl.Visible) {
        // Clearing _form when the control is hidden makes the next InstanceVisible = true build a
        // new pane instead of skipping creation.
        _form = null;
      }
      if(VisibilityChanged!=null) {
        VisibilityChanged(this, EventArgs.Empty);
      }
    }

    public bool InstanceVisible {
      get {
        // True only while a pane exists and the control itself is visible.
        return (null != _form && null != _spellcheckControl && _spellcheckControl.Visible);
      }

      set {
        if (value) {
          // If a pane already exists, setting true again does nothing.
          if (null == _form) {
            _form = new FormElveraPane();
            _form.Show();
            _form.ShowSpellcheckControl(_spellcheckControl);
          }
        } else {
          if (null != _form) {
            _form.Close();
            _form = null;
          }
        }
      }
    }

    public Elvera.SpellcheckControl SpellcheckControl {
      get {
        return _spellcheckControl;
      }
    }

    #region IDisposable Members

    /// <summary>
    /// A shown pane window is closed first; the control is disposed whether it is shown or hidden.
    /// </summary>
    public void Dispose() {
      if (!_disposed) {
        if (_spellcheckControl.Visible) {
          if (null != _form) {
            _form.Close();
          }
        }
        _spellcheckControl.Dispose();
        _disposed = true;
      }
    }
    #endregion

    #region ISpellcheckUI Members

    public void Refresh() {
      if (null != _form) {
        _form.ShowSpellcheckControl(_spellcheckControl);
      }
    }

    public event EventHandler VisibilityChanged;

    #endregion
  }
}
