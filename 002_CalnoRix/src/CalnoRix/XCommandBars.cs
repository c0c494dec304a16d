/*
 * Puts two buttons on an Office command bar and runs a caller-supplied action when each is
 * clicked. The base class stores the CommandBars collection and the two MethodInvoker actions,
 * then calls Init; its click handlers run an action directly inside the COM click event. The
 * Outlook subclass hooks handlers that only set a flag instead, and a 10 ms WinForms timer runs
 * each flagged action on a later tick. Dispose releases the COM references, and the subclass stops
 * its timer first.
 */
using System;
using System.Windows.Forms;

using Microsoft.Office.Core;

namespace CalnoRix
{
    public partial class XOffice2003CommandBar : IDisposable
    {
        protected CommandBarButton _buttonSpellcheck = null;
        protected CommandBarButton _buttonLogin = null;
        protected CommandBar _commandBar = null;
        protected CommandBars _commandBars = null;
        /// <summary>
        /// Either action may be null; every place that runs one checks for null first, so a missing
        /// action makes its button do nothing.
        /// </summary>
        protected MethodInvoker _loginAction = null;
        protected MethodInvoker _spellcheckAction = null;
        protected String _tagSpellcheck = "Elvera.Spellcheck";
        protected String _tagLogin = "Elvera.Login";

        public XOffice2003CommandBar(Microsoft.Office.Core.CommandBars commandBars, MethodInvoker spellcheckAction, MethodInvoker loginAction)
        {
            _commandBars = commandBars;
            _spellcheckAction = spellcheckAction;
            _loginAction = loginAction;
            Init();
        }

        private void _buttonSpellcheck_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            if (_spellcheckAction != null)
            {
                _spellcheckAction();
            }
        }

        private void _buttonLogin_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            if (_loginAction != null)
            {
                _loginAction();
            }
        }

        /// <summary>
        /// Children go before their parents: both buttons, then the bar, then the collection. Each
        /// field is nulled after its release so the object keeps no reference to a released COM
        /// object.
        /// </summary>
        public virtual void Dispose()
        {
            XUtilities.Release(_buttonSpellcheck);
            _buttonSpellcheck = null;

            XUtilities.Release(_buttonLogin);
            _buttonLogin = null;

            XUtilities.Release(_commandBar);
            _commandBar = null;

            XUtilities.Release(_commandBars);
            _commandBars = null;
        }
    }


    public class XOutlook2003CommandBar : XOffice2003CommandBar
    {
        private bool _loginClicked = false;
        private bool _spellcheckClicked = false;

        /// <summary>
        /// Created by the field initializer, so it already exists while the base constructor runs.
        /// </summary>
        private Timer _syncTimer = new Timer();

        public XOutlook2003CommandBar(CommandBars commandBars, MethodInvoker spellcheckAction, MethodInvoker loginAction)
            : base(commandBars, spellcheckAction, loginAction)
        {
            // Actions run on a later tick of the WinForms message loop, outside the COM click
            // event that set the flag.
            _syncTimer.Interval = 10;
            _syncTimer.Tick += new EventHandler(_syncTimer_Tick);
            _syncTimer.Start();
        }

        /// <summary>
        /// Each flag is cleared before its action runs, so a click recorded while the action runs
        /// is kept for a later tick. Several clicks between two ticks collapse into a single run.
        /// </summary>
        void _syncTimer_Tick(object sender, EventArgs e)
        {
            if (_spellcheckClicked && _spellcheckAction != null)
            {
                _spellcheckClicked = false;
                _spellcheckAction();
            }

            if (_loginClicked && _loginAction != null)
            {
                _loginClicked = false;
                _loginAction();
            }
        }

        /// <summary>
        /// The buttons get this class's handlers, which only set the flags, not the base class's.
        /// </summary>
        protected override void HookButtons()
        {
            _buttonSpellcheck.Click += new _CommandBarButtonEvents_ClickEventHandler(_buttonSpellcheck_Click);
            _buttonLogin.Click += new _CommandBarButtonEvents_ClickEventHandler(_buttonLogin_Click);
        }

        private void _buttonLogin_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            _loginClicked = true;
        }

        private void _buttonSpellcheck_Click(CommandBarButton Ctrl, ref bool CancelDefault)
        {
            _spellcheckClicked = true;
        }

        /// <summary>
        /// The timer is stopped first so no tick fires after the COM objects are released.
        /// </summary>
        public override void Dispose()
        {
            _syncTimer.Stop();
            _syncTimer.Dispose();
            base.Dispose();
        }
    }
}
