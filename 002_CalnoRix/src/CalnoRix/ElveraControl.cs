using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Elvera;

namespace CalnoRix
{
    /// <summary>
    /// The content of the Office task pane, created by the host from its ProgId when
    /// XElveraTaskPane asks the pane factory for "Gmammarly.Pane". It only holds the check pane.
    /// </summary>
    [ComVisible(true)]
    [ProgId("Gmammarly.Pane")]
    [Guid("6C1E0F52-7B8D-4C39-9A2E-3D54B1F08A71")]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class ElveraControl : UserControl
    {
        private SpellcheckControl _spellcheckControl;

        public ElveraControl()
        {
            _spellcheckControl = new SpellcheckControl();
            _spellcheckControl.Dock = DockStyle.Fill;
            Controls.Add(_spellcheckControl);
        }

        public SpellcheckControl SpellcheckControl
        {
            get { return _spellcheckControl; }
        }
    }
}
