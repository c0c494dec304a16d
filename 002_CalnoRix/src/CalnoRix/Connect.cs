/*
 * Hosts a spelling and grammar checker as a COM add-in inside Word or Outlook and draws its marks
 * into Word documents. Connect detects the host on connection and wires host events and a refresh
 * timer once startup completes. It answers ribbon callbacks and, on a button press, creates or
 * finds the per-document checker in _docCheckers, which is keyed by Word Document and also serves
 * Outlook's editor. Visible checker UIs are counted so Word's autosave interval can be suspended
 * and later restored. XSentenceTag saves a sentence's own underlines, paints mistakes as coloured
 * wavy underlines, and must be unmarked through RestoreMarkFormatting before it can be marked
 * again.
 */
using Extensibility;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using Elvera;
using Ui2007.Office;
using Word = Microsoft.Office.Interop.Word;

namespace CalnoRix
{
    /// <summary>The object for implementing an Add-in.</summary>
    /// <seealso class='IDTExtensibility2' />
    [GuidAttribute("2AD206F1-152C-4F9D-A24E-6F93FE7A4AFC"), ProgId("CalnoRix.Connect")]
    public class Connect : Extensibility.IDTExtensibility2, IRibbonExtensibility, ICustomTaskPaneConsumer
    {
        /// <summary>
        /// Event log source name; it is also used as the caption of the restart message box.
        /// </summary>
        private const string _logSource = "Elvera";
        private Microsoft.Office.Interop.Word.Application _word;
        private Microsoft.Office.Interop.Outlook.Application _outlook;
        /// <summary>
        /// Per-document checkers indexed by Word Document; callers treat a null lookup result as
        /// "no checker yet" and test for it after each lookup.
        /// </summary>
        private XDocCheckers _docCheckers = new XDocCheckers();
        /// <summary>
        /// Polls _invalidateNeeded (the interval is set in OnStartupComplete), so checker callbacks
        /// only raise a flag and the ribbon refresh runs on the Windows Forms timer's thread.
        /// Several requests within one tick collapse into a single refresh.
        /// </summary>
        private System.Windows.Forms.Timer _refreshButtonTimer = new System.Windows.Forms.Timer();
        private XOffice2003CommandBar _wordCommandBar;
        private XOutlook2003InspectorManager _outlook2003InspectorManager;
        private XContextMenuManager _contextMenuManager;
        private Microsoft.Office.Interop.Outlook.Inspectors _inspectors;
        private System.Drawing.Font _countFont = new System.Drawing.Font("Arial", 9);
        private System.Drawing.Font _smallCountFont = new System.Drawing.Font("Arial", 8);
        /// <summary>
        /// Set by ButtonInvalidateNeeded and cleared by the timer tick just before it invalidates
        /// the ribbon.
        /// </summary>
        private bool _invalidateNeeded = false;
        /// <summary>
        /// Guards ShutDown, which both OnBeginShutdown and OnDisconnection call, so the cleanup and
        /// COM release succeed at most once.
        /// </summary>
        private bool _shutDown = false;
        private object applicationObject;
        private object addInInstance;


        /// <summary>Implements the constructor for the Add-in object.</summary>
        public Connect()
        {
        }

        /// <summary>
        /// Writes to the Windows Application event log, registering the source the first time it is
        /// missing.
        /// </summary>
        private void Log(string msg)
        {
            if (!EventLog.SourceExists(_logSource))
            {
                EventLog.CreateEventSource(_logSource, "Application");
            }
            EventLog.WriteEntry(_logSource, msg);
        }

        /// <summary>Implements the OnConnection method of the IDTExtensibility2 interface.
        ///		Receives notification that the Add-in is being loaded.</summary>
        /// <param term='application'>Root object of the host application.</param>
        /// <param term='connectMode'>Describes how the Add-in is being loaded.</param>
        /// <param term='addInInst'>Object representing this Add-in.</param>
        /// <seealso class='IDTExtensibility2' />
        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref System.Array custom)
        {
            try
            {
                // These XCore setup calls come before anything else, so the thread recorded as
                // main is the host thread that calls OnConnection.
                XCore.SaveMainThreadId();
                XCore.SetSynchronizationContext();
                XCore.SetEnglishCulture();

                applicationObject = application;
                addInInstance = addInInst;
                // The updater restarts the host program after an update.
                XCore._startAfterUpdate = System.Windows.Forms.Application.ExecutablePath;

                // Outlook is tried first. If the host is neither Outlook nor Word, both fields
                // stay null and most later handlers and buttons skip their work.
                _outlook = applicationObject as Microsoft.Office.Interop.Outlook.Application;
                if (_outlook == null)
                {
                    _word = applicationObject as Microsoft.Office.Interop.Word.Application;
                    if (_word != null)
                    {
                        try
                        {
                            // Word's Build string is stored for HostHasNoRibbon. If reading it
                            // throws, an error text is stored instead; that method cannot parse
                            // the text and so treats the host as having a ribbon.
                            XCore._officeVersion = _word.Build;
                        }
                        catch
                        {
                            XCore._officeVersion = "Error during Word Build detection";
                        }
                    }
                }
                else
                {
                    try
                    {
                        // Outlook reports Version instead of Build; the fallback text again makes
                        // HostHasNoRibbon assume a ribbon.
                        XCore._officeVersion = _outlook.Version;
                    }
                    catch
                    {
                        XCore._officeVersion = "Error during Outlook version detection";
                    }
                }
                XLogger.LogMessage("OnConnection");
            }
            catch (Exception error)
            {
                // Any failure during connection is reported through XErrorManager instead of
                // propagating out of the host's COM call.
                XErrorManager.Instance.ShowError(error);
            }
        }

        /// <summary>Implements the OnDisconnection method of the IDTExtensibility2 interface.
        ///		Receives notification that the Add-in is being unloaded.</summary>
        /// <param term='disconnectMode'>Describes how the Add-in is being unloaded.</param>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class='IDTExtensibility2' />
        public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref System.Array custom)
        {
            // The _shutDown flag in ShutDown makes this call do nothing when OnBeginShutdown
            // already completed the cleanup.
            ShutDown();
        }

        /// <summary>Implements the OnAddInsUpdate method of the IDTExtensibility2 interface.
        ///		Receives notification when the collection of Add-ins has changed.</summary>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class='IDTExtensibility2' />		
        public void OnAddInsUpdate(ref System.Array custom)
        {
        }

        /// <summary>Implements the OnStartupComplete method of the IDTExtensibility2 interface.
        ///		Receives notification that the host application has completed loading.</summary>
        /// <param term='custom'>Array of parameters that are host application specific.</param>
        /// <seealso class='IDTExtensibility2' />
        public void OnStartupComplete(ref System.Array custom)
        {
            try
            {
                // A 200 ms interval bounds how long a requested ribbon refresh waits.
                _refreshButtonTimer.Interval = 200;
                _refreshButtonTimer.Tick += new EventHandler(_refreshButtonTimer_Tick);
                _refreshButtonTimer.Start();

                // Word events feed the checkers. Size changes update stored bounds; print, save
                // and close hide the checker UI; right click may show the add-in's menu; selection
                // changes restore formatting; activation refreshes the UI and the ribbon.
                if (_word != null)
                {
                    _word.WindowSize += new ApplicationEvents4_WindowSizeEventHandler(_word_WindowSize);
                    _word.DocumentBeforePrint += new ApplicationEvents4_DocumentBeforePrintEventHandler(_word_DocumentBeforePrint);
                    _word.DocumentBeforeSave += new ApplicationEvents4_DocumentBeforeSaveEventHandler(_word_DocumentBeforeSave);
                    _word.WindowBeforeRightClick += new ApplicationEvents4_WindowBeforeRightClickEventHandler(_word_WindowBeforeRightClick);
                    _word.DocumentBeforeClose += new ApplicationEvents4_DocumentBeforeCloseEventHandler(_word_DocumentBeforeClose);
                    _word.WindowSelectionChange += new ApplicationEvents4_WindowSelectionChangeEventHandler(_word_WindowSelectionChange);
                    _word.WindowActivate += new ApplicationEvents4_WindowActivateEventHandler(_word_WindowActivate);
                    // The context menu manager exists only for Word; Outlook right clicks are not
                    // hooked here.
                    _contextMenuManager = new XContextMenuManager(_word);
                    // On hosts without a ribbon the command bar calls Spellcheck and Login
                    // directly, because there are no ribbon callbacks to route through.
                    if (HostHasNoRibbon())
                    {
                        _wordCommandBar = new XOffice2003CommandBar(_word.CommandBars, new MethodInvoker(Spellcheck), new MethodInvoker(Login));
                    }
                }
                else if (_outlook != null)
                {
                    // Kept in a field so the Inspectors wrapper stays referenced; a COM event
                    // source held only by a local can be collected, and its NewInspector handler
                    // would stop firing.
                    _inspectors = _outlook.Inspectors;
                    _inspectors.NewInspector += new Microsoft.Office.Interop.Outlook.InspectorsEvents_NewInspectorEventHandler(_inspectors_NewInspector);
                    if (HostHasNoRibbon())
                    {
                        // Whether this manager exists is later passed as a flag to
                        // XInspector.RegisterInspector in Spellcheck.
                        _outlook2003InspectorManager = new XOutlook2003InspectorManager(_inspectors, new MethodInvoker(Spellcheck), new MethodInvoker(Login));
                    }
                }
                XLogger.LogMessage("OnStartupComplete");
            }
            catch (Exception error)
            {
                XErrorManager.Instance.ShowError(error);
            }
        }

        /// <summary>
        /// Office 2003 (version 11) and older have no ribbon and never ask for the custom UI, so the
        /// add-in puts its buttons on a command bar there. An unknown version counts as a ribbon.
        /// </summary>
        private static bool HostHasNoRibbon()
        {
            int major;
            // Takes the text before the first dot. A build such as 11.0.8169 gives 11 and returns
            // true; 12.0.6425 gives 12 and returns false; the error text from OnConnection fails
            // TryParse and returns false.
            return int.TryParse(XCore._officeVersion.Split('.')[0], out major) && major < 12;
        }

        /// <summary>
        /// Keeps a checker's stored window bounds current. Documents without a checker are ignored,
        /// and any COM error is swallowed.
        /// </summary>
        private void _word_WindowSize(Document Doc, Window Wn)
        {
            try
            {
                XDocChecker dc = _docCheckers[Doc];
                if (dc != null)
                {
                    dc.WindowBounds = GetWindowBounds(Wn);
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds the rectangle from the Word window's Left, Top, Width and Height as Word reports
        /// them; it also supplies the initial bounds passed to AddDoc.
        /// </summary>
        public System.Drawing.Rectangle GetWindowBounds(Microsoft.Office.Interop.Word.Window Wn)
        {
            return new System.Drawing.Rectangle(Wn.Left, Wn.Top, Wn.Width, Wn.Height);
        }

        /// <summary>
        /// Hides the checker UI before printing; Cancel is left untouched, so printing goes ahead.
        /// </summary>
        private void _word_DocumentBeforePrint(Document Doc, ref bool Cancel)
        {
            XDocChecker dc = _docCheckers[Doc];
            if (dc != null)
            {
                dc.ShowHideSpellcheckUI(false);
            }
        }

        /// <summary>
        /// SaveAsUI distinguishes a Save As dialog from a plain save, but only for logging. Either
        /// way the checker UI is hidden before the save, and the save is not cancelled.
        /// </summary>
        private void _word_DocumentBeforeSave(Document Doc, ref bool SaveAsUI, ref bool Cancel)
        {
            if (SaveAsUI)
            {
                XLogger.LogMessage("Doc before SaveAs");
            }
            else
            {
                XLogger.LogMessage("Doc before Save");
            }
            XDocChecker dc = _docCheckers[Doc];
            if (dc != null)
            {
                dc.ShowHideSpellcheckUI(false);
            }
        }

        /// <summary>
        /// Hands the right click to the context menu manager only while the document's checker UI
        /// is visible; Cancel is not changed here.
        /// </summary>
        private void _word_WindowBeforeRightClick(Word.Selection Sel, ref bool Cancel)
        {
            try
            {
                if (_contextMenuManager != null && Sel != null && Sel.Document != null)
                {
                    XDocChecker dc = _docCheckers[Sel.Document];
                    if (dc != null && dc.SpellcheckUIVisible)
                        _contextMenuManager.ShowContextMenu(Sel, dc);
                }
            }
            catch (Exception error)
            {
                XErrorManager.Instance.ShowError(error);
            }
        }

        /// <summary>
        /// Hides the checker UI when a document is about to close, without cancelling the close.
        /// </summary>
        private void _word_DocumentBeforeClose(Document Doc, ref bool Cancel)
        {
            XDocChecker dc = _docCheckers[Doc];
            if (dc != null)
            {
                dc.ShowHideSpellcheckUI(false);
            }
        }

        /// <summary>
        /// Fires on every selection move, so RestoreFormattingInSelection runs often; documents
        /// without a checker are skipped.
        /// </summary>
        private void _word_WindowSelectionChange(Word.Selection Sel)
        {
            if (Sel != null)
            {
                XDocChecker dc = _docCheckers[Sel.Document];
                if (dc != null)
                {
                    dc.RestoreFormattingInSelection(Sel);
                }
            }
        }

        /// <summary>
        /// Each inspector has its own checker state, so the spellcheck buttons are invalidated to
        /// re-read their pressed state and label.
        /// </summary>
        private void _inspectors_NewInspector(Microsoft.Office.Interop.Outlook.Inspector Inspector)
        {
            try
            {
                InvalidateRibbon();
            }
            catch (Exception error)
            {
                XErrorManager.Instance.ShowError(error);
            }
        }

        /// <summary>
        /// The flag is cleared before InvalidateRibbon, so a request raised during the refresh is
        /// kept for the next tick rather than lost.
        /// </summary>
        private void _refreshButtonTimer_Tick(object sender, EventArgs e)
        {
            if (_invalidateNeeded)
            {
                _invalidateNeeded = false;
                InvalidateRibbon();
            }
        }

        /// <summary>
        /// Asks Office to query the callbacks of the three spellcheck button placements again;
        /// login buttons are not refreshed. Does nothing before RibbonLoad has supplied _ribbonUI,
        /// and failures are ignored.
        /// </summary>
        private void InvalidateRibbon()
        {
            if (_ribbonUI != null)
            {
                try
                {
                    _ribbonUI.InvalidateControl("buttonSpellcheck");
                    _ribbonUI.InvalidateControl("buttonSpellcheckInReview");
                    _ribbonUI.InvalidateControl("buttonSpellcheckInAddIns");
                }
                catch { }
            }
        }

        /// <summary>
        /// Genre passed to each new checker, chosen per host from application settings.
        /// </summary>
        private string GetGenre()
        {
            if (_outlook != null)
            {
                return Properties.Settings.Default.GenreOutlook;
            }
            return Properties.Settings.Default.GenreWord;
        }

        /// <summary>
        /// Refreshes the activated document's checker UI and invalidates the whole ribbon, since
        /// the buttons' pressed state and label depend on which document is active.
        /// </summary>
        private void _word_WindowActivate(Document Doc, Window Wn)
        {
            try
            {
                XLogger.LogMessage("_word_WindowActivate1");
                XDocChecker dc = _docCheckers[Doc];
                XLogger.LogMessage("_word_WindowActivate3");
                if (dc != null)
                {

                    dc.RefreshSpellcheckUI();
                }
                if (_ribbonUI != null)
                {
                    _ribbonUI.Invalidate();
                }
                XLogger.LogMessage("_word_WindowActivate4");
            }
            catch (Exception error)
            {
                XErrorManager.Instance.ShowError(error);
            }
        }

        /// <summary>
        /// Callback handed to each checker created through AddDoc. It only sets a flag and leaves
        /// the actual ribbon refresh to the timer.
        /// </summary>
        private void ButtonInvalidateNeeded()
        {
            _invalidateNeeded = true;
        }

        /// <summary>
        /// Runs ShutDown early; the later call from OnDisconnection then does nothing.
        /// </summary>
        public void OnBeginShutdown(ref Array custom)
        {
            ShutDown();
        }

        /// <summary>
        /// Order matters here. The autosave interval is restored while _word is still set, because
        /// RestoreAutoSaveInterval does nothing once it is null. The COM objects are released only
        /// after the helpers built on them are disposed.
        /// </summary>
        private void ShutDown()
        {
            if (!_shutDown)
            {
                RestoreAutoSaveInterval();

                if (_docCheckers != null)
                {
                    _docCheckers.Dispose();
                }

                if (_wordCommandBar != null)
                {
                    _wordCommandBar.Dispose();
                    // The Normal template is saved only when a command bar was created, that is,
                    // on Word hosts without a ribbon.
                    _word.NormalTemplate.Save();
                }

                if (_outlook2003InspectorManager != null)
                {
                    _outlook2003InspectorManager.Dispose();
                }

                if (_contextMenuManager != null)
                {
                    _contextMenuManager.Dispose();
                }

                XUtilities.Release(_word);
                XUtilities.Release(_outlook);

                _word = null;
                _outlook = null;

                // The flag is set last, so if any step above throws, a later ShutDown call runs
                // the whole sequence again.
                XCore.ShutDown();
                _shutDown = true;
            }
        }

        /// <summary>
        /// Resolves the checker for the window or inspector a ribbon control belongs to, via
        /// control.Context. Outlook messages are found through the inspector's WordEditor document.
        /// Returns null when any step yields nothing, and callbacks treat that as "no checker".
        /// </summary>
        private XDocChecker GetDocChecker(IRibbonControl control)
        {
            if (_docCheckers != null)
            {
                if (_word != null)
                {
                    Microsoft.Office.Interop.Word.Window win = control.Context as Microsoft.Office.Interop.Word.Window;
                    if (win != null)
                    {
                        Microsoft.Office.Interop.Word.Document doc = win.Document;
                        if (doc != null)
                        {
                            return _docCheckers[doc];
                        }
                    }
                }
                else if (_outlook != null)
                {
                    Microsoft.Office.Interop.Outlook.Inspector inspector = control.Context as Microsoft.Office.Interop.Outlook.Inspector;
                    if (inspector != null)
                    {
                        Microsoft.Office.Interop.Word.Document doc = inspector.WordEditor as Microsoft.Office.Interop.Word.Document;
                        if (doc != null)
                        {
                            return _docCheckers[doc];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup as the ribbon overload, but it starts from the active Word window or active
        /// Outlook inspector. It serves callers that have no ribbon control, such as the command
        /// bar's Login.
        /// </summary>
        private XDocChecker GetDocChecker()
        {
            if (_docCheckers != null)
            {
                if (_word != null)
                {
                    Microsoft.Office.Interop.Word.Window win = _word.ActiveWindow;
                    if (win != null)
                    {
                        Microsoft.Office.Interop.Word.Document doc = win.Document;
                        if (doc != null)
                        {
                            return _docCheckers[doc];
                        }
                    }
                }
                else if (_outlook != null)
                {
                    Microsoft.Office.Interop.Outlook.Inspector inspector = _outlook.ActiveInspector();
                    if (inspector != null)
                    {
                        Microsoft.Office.Interop.Word.Document doc = inspector.WordEditor as Microsoft.Office.Interop.Word.Document;
                        if (doc != null)
                        {
                            return _docCheckers[doc];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Each button appears in three ribbon places and the id suffix picks the place; all three
        /// share one image. Unknown ids get null.
        /// </summary>
        public stdole.IPictureDisp GetImage(IRibbonControl control)
        {
            stdole.IPictureDisp result = null;
            switch (control.Id)
            {
                case "buttonSpellcheck":
                case "buttonSpellcheckInReview":
                case "buttonSpellcheckInAddIns":
                    result = PictureConverter.ImageToPictureDisp(CalnoRix.Properties.Resources.G);
                    break;
                case "buttonLogin":
                case "buttonLoginInReview":
                case "buttonLoginInAddIns":
                    result = PictureConverter.ImageToPictureDisp(CalnoRix.Properties.Resources.Login);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Ribbon markup is returned for Word's document ribbon and Outlook's mail compose ribbon;
        /// any other ribbon id gets no markup from this add-in.
        /// </summary>
        public string GetCustomUI(string RibbonID)
        {
            if (RibbonID == "Microsoft.Word.Document")
            {
                return CalnoRix.Properties.Resources.ElveraWord;
            }
            if (RibbonID == "Microsoft.Outlook.Mail.Compose")
            {
                return CalnoRix.Properties.Resources.ElveraOutlook;
            }
            return "";
        }

        private IRibbonUI _ribbonUI = null;
        /// <summary>
        /// Number of currently visible checker UIs in Word. The first UI to appear suspends
        /// autosave, and the last to disappear restores it.
        /// </summary>
        private int _spellCheckUIVisibleCount = 0;
        /// <summary>
        /// Set by Office through CTPFactoryAvailable; while it is null, checker UIs are forms
        /// instead of task panes.
        /// </summary>
        private ICTPFactory _taskPaneFactory;

        /// <summary>
        /// Office calls this when the ribbon markup loads. Until then _ribbonUI is null and each
        /// invalidation is skipped.
        /// </summary>
        public void RibbonLoad(IRibbonUI ribbonUI)
        {
            _ribbonUI = ribbonUI;
        }

        /// <summary>
        /// The toggle's pressed state mirrors whether the control's document has a visible checker
        /// UI; having no checker means not pressed.
        /// </summary>
        public bool GetPressed(IRibbonControl control)
        {
            XLogger.LogMessage("GetPressed");
            XDocChecker dc = GetDocChecker(control);
            return (dc != null) && dc.SpellcheckUIVisible;
        }

        /// <summary>
        /// The label switches between "Checking" and "Check" on the same condition GetPressed uses.
        /// </summary>
        public string GetLabel(IRibbonControl control)
        {
            XLogger.LogMessage("GetLabel");
            XDocChecker dc = GetDocChecker(control);
            if (dc != null && dc.SpellcheckUIVisible)
            {
                return "Checking";
            }
            return "Check";
        }

        /// <summary>
        /// Creates a task pane bound to the given window or inspector when Office supplied a task
        /// pane factory, and a form otherwise. Either way, its visibility changes are routed to
        /// SpellcheckUIVisibilityChanged.
        /// </summary>
        private ISpellcheckUI CreateSpellcheckUI(object wnd)
        {
            ISpellcheckUI result = null;
            if (_taskPaneFactory != null)
            {
                result = new CalnoRix.XElveraTaskPane(_taskPaneFactory, wnd);
            }
            else
            {
                result = new XFormElveraConnector();
            }
            result.VisibilityChanged += new EventHandler(SpellcheckUIVisibilityChanged);
            return result;
        }

        /// <summary>
        /// For Word, the first UI to become visible stores the current autosave interval in
        /// settings, and each showing sets the interval to 0. When the count drops back to zero,
        /// the stored value is restored. Example: with interval 10, two documents open their UI;
        /// going 0 to 1 saves 10, and going 1 to 2 saves nothing, so the 0 already set is never
        /// stored over it. Hiding both goes 2 to 1 to 0 and restores 10.
        /// </summary>
        private void SpellcheckUIVisibilityChanged(object sender, EventArgs e)
        {
            if (_word != null)
            {
                ISpellcheckUI ui = (ISpellcheckUI)sender;
                if (ui.InstanceVisible)
                {
                    if (_spellCheckUIVisibleCount == 0)
                    {
                        Properties.Settings.Default.NotRestoredAutosaveInterval = _word.Options.SaveInterval;
                        // Saved to disk at once, so the value survives even if the session ends
                        // before it is restored.
                        Properties.Settings.Default.Save();
                    }
                    _spellCheckUIVisibleCount++;
                    _word.Options.SaveInterval = 0;

                }
                else
                {
                    _spellCheckUIVisibleCount--;
                    if (_spellCheckUIVisibleCount == 0)
                    {
                        RestoreAutoSaveInterval();
                    }
                }
            }

            // Also runs for Outlook, where no count is kept, so the button state follows the UI
            // there too.
            InvalidateRibbon();
        }

        /// <summary>
        /// A negative stored value means nothing is pending. Calling this again, for example from
        /// ShutDown after the count already reached zero, leaves Word's setting alone. After
        /// restoring, -1 is stored and saved. Does nothing once _word is null.
        /// </summary>
        private void RestoreAutoSaveInterval()
        {
            if (_word != null)
            {
                if (Properties.Settings.Default.NotRestoredAutosaveInterval >= 0)
                {
                    _word.Options.SaveInterval = Properties.Settings.Default.NotRestoredAutosaveInterval;
                }
                Properties.Settings.Default.NotRestoredAutosaveInterval = -1;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Also flags a ribbon refresh, so a toggle that was just pressed reverts to the state
        /// GetPressed reports.
        /// </summary>
        private void ShowReadOnlyOrEmptyMessage()
        {
            FormInfoMessage.ShowMessage("Document is opened in readonly mode or there is no opened document. Please enable edit before start check.", null);
            ButtonInvalidateNeeded();
        }

        /// <summary>
        /// Ribbon toggle callback for Word, where isPressed is the toggle's new state. The
        /// read-only check applies only to turning the checker on, so a read-only document's UI can
        /// still be hidden. Outlook hosts do nothing here.
        /// </summary>
        public void ButtonSpellcheckPressed(IRibbonControl control, bool isPressed)
        {
            try
            {
                // When FillUserNameIfEmpty returns true, the press stops after asking for a
                // restart.
                if (XCore.FillUserNameIfEmpty())
                {
                    MessageBox.Show("Please restart Word or Outlook before using Calnorix.", _logSource);
                    return;
                }
                FormFirstStart.ShowIfNeeded();

                XLogger.LogMessage("ButtonSpellcheckPressed");
                if (_word != null)
                {
                    Microsoft.Office.Interop.Word.Window win = control.Context as Microsoft.Office.Interop.Word.Window;
                    if (win != null)
                    {
                        Microsoft.Office.Interop.Word.Document doc = win.Document;
                        if (doc != null)
                        {
                            if (isPressed)
                            {
                                if (doc.ReadOnly)
                                {
                                    ShowReadOnlyOrEmptyMessage();
                                    return;
                                }
                            }
                            try
                            {
                                // Full paths contain a backslash. A new unsaved document's
                                // FullName is only its name, so XCore._docToOpen is cleared. If
                                // reading FullName throws, the previous value stays.
                                string fullName = doc.FullName;
                                if (fullName.Contains("\\"))
                                {
                                    XCore._docToOpen = fullName;
                                }
                                else
                                {
                                    XCore._docToOpen = null;
                                }
                            }
                            catch { }
                            // The checker is created lazily on the first press, with the window's
                            // bounds and a UI bound to that window.
                            XDocChecker dc = _docCheckers[doc];
                            if (dc == null)
                            {
                                dc = _docCheckers.AddDoc(doc, ButtonInvalidateNeeded, GetGenre(), GetWindowBounds(win), CreateSpellcheckUI(win));
                            }
                            if (dc != null)
                            {
                                dc.ShowHideSpellcheckUI(isPressed);
                            }
                        }
                        else
                        {
                            ShowReadOnlyOrEmptyMessage();
                        }
                    }
                    else
                    {
                        ShowReadOnlyOrEmptyMessage();
                    }
                }
            }
            catch (Exception error)
            {
                XErrorManager.Instance.ShowError(error);
            }
        }

        /// <summary>
        /// Hides the control's checker UI, if there is one, before opening the profile form.
        /// </summary>
        public void ButtonLoginPressed(Ui2007.Office.IRibbonControl control)
        {
            try
            {
                XDocChecker dc = GetDocChecker(control);
                if (dc != null)
                {
                    dc.ShowHideSpellcheckUI(false);
                }

                XCore.ShowProfileForm();
            }
            catch (Exception error)
            {
                XErrorManager.Instance.ShowError(error);
            }

        }

        /// <summary>
        /// Command bar counterpart of ButtonLoginPressed; it finds the checker from the active
        /// window or inspector.
        /// </summary>
        private void Login()
        {
            try
            {
                XDocChecker dc = GetDocChecker();
                if (dc != null)
                {
                    dc.ShowHideSpellcheckUI(false);
                }
                XCore.ShowProfileForm();
            }
            catch (Exception error)
            {
                XErrorManager.Instance.ShowError(error);
            }

        }

        /// <summary>
        /// Outlook's toggle ignores control and isPressed and acts on the active inspector through
        /// Spellcheck.
        /// </summary>
        public void ButtonSpellcheckPressedOutlook(IRibbonControl control, bool isPressed)
        {
            Spellcheck();
        }

        /// <summary>
        /// Shared by the command bar buttons and Outlook's ribbon toggle. In Word it shows the UI
        /// rather than toggling, and re-creates the UI if the checker has none. In Outlook, a
        /// visible UI is hidden again only when task panes are in use; with form UIs a second press
        /// leaves it shown.
        /// </summary>
        private void Spellcheck()
        {
            try
            {
                if (XCore.FillUserNameIfEmpty())
                {
                    MessageBox.Show("Please restart Word or Outlook before using Calnorix.", _logSource);
                    return;
                }
                FormFirstStart.ShowIfNeeded();

                if (_word != null)
                {
                    Microsoft.Office.Interop.Word.Window win = _word.ActiveWindow;
                    if (win != null)
                    {
                        Microsoft.Office.Interop.Word.Document doc = win.Document;
                        if (doc != null)
                        {
                            // Unlike ButtonSpellcheckPressed, this path checks read-only on every
                            // call, since here the Word UI is only ever shown.
                            if (doc.ReadOnly)
                            {
                                ShowReadOnlyOrEmptyMessage();
                                return;
                            }
                            try
                            {
                                string fullName = doc.FullName;
                                if (fullName.Contains("\\"))
                                {
                                    XCore._docToOpen = fullName;
                                }
                                else
                                {
                                    XCore._docToOpen = null;
                                }
                            }
                            catch { }
                            XDocChecker dc = _docCheckers[doc];
                            if (dc == null)
                            {
                                XLogger.LogMessage("Spellcheck Word");
                                dc = _docCheckers.AddDoc(doc, ButtonInvalidateNeeded, GetGenre(), GetWindowBounds(win), CreateSpellcheckUI(win));
                            }
                            if (dc.SpellcheckUI == null)
                            {
                                dc.SpellcheckUI = CreateSpellcheckUI(win);
                            }
                            dc.ShowHideSpellcheckUI(true);
                        }
                        else
                        {
                            ShowReadOnlyOrEmptyMessage();
                        }
                    }
                    else
                    {
                        ShowReadOnlyOrEmptyMessage();
                    }
                }
                else if (_outlook != null)
                {
                    Microsoft.Office.Interop.Outlook.Inspector inspector = _outlook.ActiveInspector();
                    if (inspector != null)
                    {
                        Microsoft.Office.Interop.Word.Document doc = inspector.WordEditor as Microsoft.Office.Interop.Word.Document;
                        if (doc != null)
                        {
                            XDocChecker dc = _docCheckers[doc];
                            if (dc == null)
                            {
                                XLogger.LogMessage("Create DockChecker Outlook");
                                // Outlook has no Word window here, so the bounds come from the
                                // inspector. The inspector is registered with the new checker
                                // once, when that checker is created.
                                dc = _docCheckers.AddDoc(doc, ButtonInvalidateNeeded, GetGenre(), new System.Drawing.Rectangle(inspector.Left, inspector.Top, inspector.Width, inspector.Height), CreateSpellcheckUI(inspector));
                                XInspector.RegisterInspector(inspector, dc, _outlook2003InspectorManager != null);
                            }
                            if (dc.SpellcheckUI == null)
                            {
                                XLogger.LogMessage("ReCreate SpellcheckUI");
                                dc.SpellcheckUI = CreateSpellcheckUI(inspector);
                            }
                            if (!dc.SpellcheckUIVisible)
                            {
                                dc.ShowHideSpellcheckUI(true);
                            }
                            else if (_taskPaneFactory != null)
                            {
                                dc.ShowHideSpellcheckUI(false);
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                XErrorManager.Instance.ShowError(error);
            }
        }


        public void CTPFactoryAvailable(ICTPFactory CTPFactoryInst)
        {
            _taskPaneFactory = CTPFactoryInst;
        }
    }

    /// <summary>
    /// Links a sentence to its Word Range and owns the marking of its mistakes. _markState moves
    /// from NotMarked to Marking to Marked and back through Unmarking. Marking starts only from
    /// NotMarked and unmarking only from Marked, so repeated calls are ignored.
    /// </summary>
    internal class XSentenceTag
    {
        /// <summary>
        /// Compared with the underline and colour read from a range to detect that they vary within
        /// it; either one matching triggers a per-character scan.
        /// </summary>
        private const int MixedFormat = 9999999;
        private XSentence _sentence;
        private Range _range;
        private Range _mostRightMarkedRange = null;
        private Range _mostLeftMarkedRange = null;
        /// <summary>
        /// Each range passed to SaveUnderlines since the last reset; RestoreMarkFormatting clears
        /// the underline on each of them before reapplying the saved ones.
        /// </summary>
        LinkedList<Range> _markedRanges;
        const WdUnderline MistakeUnderline = WdUnderline.wdUnderlineWavy;
        /// <summary>
        /// Colour of the latest mark. It is also used to recognise the add-in's own wavy marks, so
        /// after it changes, marks drawn in an earlier colour are no longer treated as mistake
        /// marks.
        /// </summary>
        WdColor _underlineColor = WdColor.wdColorAutomatic;
        /// <summary>
        /// The user's own underlines found inside marked ranges, reapplied when the marks are
        /// removed.
        /// </summary>
        private XUnderlines _underlines;
        private MarkStates _markState;

        public XSentence Sentence
        {
            get { return _sentence; }
        }

        public Range Range
        {
            get { return _range; }
        }

        public XSentenceTag(XSentence s, Range r)
        {
            _sentence = s;
            _range = r;
        }

        /// <summary>
        /// Reads the tag stored in the sentence's Tag. A sentence without one gives null, but a Tag
        /// of another type would fail the cast.
        /// </summary>
        public static Range GetRange(XSentence s)
        {
            XSentenceTag tag = (XSentenceTag)s.Tag;
            return ((tag != null) ? tag._range : null);
        }

        private Range GetRange(int start, int end)
        {
            return XUtilities.GetRange(_range, start, end);
        }

        private void GetUnderlineAndColor(Range range, out WdUnderline underline, out WdColor color)
        {
            underline = XUtilities.GetUnderline(range);
            color = XUtilities.GetUnderlineColor(range);
        }

        /// <summary>
        /// True for a real underline that is not the add-in's mark, i.e. one worth saving. Example
        /// with red marks: a single underline in any colour is true, wavy green is true, wavy red
        /// is false, and none is false.
        /// </summary>
        private bool NotMarkUnderline(WdUnderline underline, WdColor underlineColor)
        {
            return (underline != WdUnderline.wdUnderlineNone && (underline != MistakeUnderline || underlineColor != _underlineColor));
        }

        /// <summary>
        /// Starts a fresh save for the whole sentence range, discarding any previously saved
        /// underlines and marked ranges.
        /// </summary>
        public void SaveUnderlines()
        {
            _underlines = new XUnderlines();
            _markedRanges = new LinkedList<Range>();
            XUtilities.Refresh(_range);
            SaveUnderlines(_range);
        }

        /// <summary>
        /// Records the range as marked, tracks the leftmost and rightmost marked ranges, and saves
        /// the user's underlines inside it. A uniform range is saved whole; a mixed one is split
        /// into runs of equal underline and colour, each saved as its own duplicate range. Example:
        /// in range 10 to 15, where 10 and 11 are plain and 12 to 14 single underlined, the run
        /// changes at 12. The plain run is skipped there, and the tail run 12 to 15 is saved after
        /// the loop.
        /// </summary>
        private void SaveUnderlines(Range range)
        {
            _markedRanges.AddLast(range);
            int rangeStart = range.Start;
            int rangeEnd = range.End;
            if (_mostLeftMarkedRange == null)
            {
                _mostLeftMarkedRange = range;
            }
            else if (rangeStart < _mostLeftMarkedRange.Start)
            {
                _mostLeftMarkedRange = range;
            }
            if (_mostRightMarkedRange == null)
            {
                _mostRightMarkedRange = range;
            }
            else if (rangeEnd > _mostRightMarkedRange.End)
            {
                _mostRightMarkedRange = range;
            }

            // An empty range is still recorded as marked, but it has no underline to save.
            if (rangeStart < rangeEnd)
            {
                WdUnderline underline;
                WdColor underlineColor;
                underline = XUtilities.GetUnderline(range);
                underlineColor = XUtilities.GetUnderlineColor(range);
                if ((int)underline == MixedFormat || (int)underlineColor == MixedFormat)
                {
                    underline = WdUnderline.wdUnderlineNone;
                    underlineColor = WdColor.wdColorAutomatic;
                    WdUnderline prevUnderline = underline;
                    WdColor prevUnderlineColor = underlineColor;
                    // Works on a duplicate, so moving it does not alter the caller's range.
                    Range rm = range.Duplicate;
                    int i = rangeStart;
                    for (int cur = rangeStart; cur < rangeEnd; cur++)
                    {
                        rm.SetRange(cur, cur + 1);
                        GetUnderlineAndColor(rm, out underline, out underlineColor);
                        if (underline != prevUnderline || underlineColor != prevUnderlineColor)
                        {
                            // The first run always begins with the "none" state, which is never
                            // saved.
                            if (cur > rangeStart && NotMarkUnderline(prevUnderline, prevUnderlineColor))
                            {
                                rm.SetRange(i, cur);
                                _underlines.Add(new XUnderline(rm.Duplicate, prevUnderline, prevUnderlineColor));
                            }
                            i = cur;
                            prevUnderline = underline;
                            prevUnderlineColor = underlineColor;
                        }
                    }

                    // The final run is not closed inside the loop. Underline and colour still hold
                    // the last character's values, which are that run's values.
                    if (NotMarkUnderline(underline, underlineColor))
                    {
                        rm.SetRange(i, rangeEnd);
                        _underlines.Add(new XUnderline(rm.Duplicate, underline, underlineColor));
                    }
                }
                else
                {
                    if (NotMarkUnderline(underline, underlineColor))
                    {
                        _underlines.Add(new XUnderline(range, underline, underlineColor));
                    }
                }
            }

        }

        /// <summary>
        /// Removes the add-in's wavy mark from the sentence and from adjacent characters that still
        /// carry it, leaving user underlines untouched. Inside the sentence, a mixed range is
        /// scanned for runs that carry the mark. Outside it, the walk goes left from Start - 1 and
        /// right from End, one character at a time, stopping at the first unmarked character or at
        /// the exclusive limits.
        /// </summary>
        private void CleanCreepedFormatting(int left, int right)
        {
            WdUnderline underline = XUtilities.GetUnderline(_range);
            WdColor underlineColor = XUtilities.GetUnderlineColor(_range);
            Range r;
            int s = _range.Start;
            int e = _range.End;
            if ((int)underline == MixedFormat || (int)underlineColor == MixedFormat)
            {
                r = _range.Duplicate;
                int i;
                int mistakeStart = -1;
                // Each maximal run of marked characters is cleared as one range once an unmarked
                // character ends it; a run that reaches the end is handled after the loop.
                for (i = s; i < e; i++)
                {
                    r.SetRange(i, i + 1);
                    GetUnderlineAndColor(r, out underline, out underlineColor);
                    if (underline == MistakeUnderline && underlineColor == _underlineColor)
                    {
                        if (mistakeStart < 0)
                        {
                            mistakeStart = i;
                        }
                    }
                    else if (mistakeStart >= 0)
                    {
                        int mistakeEnd = i;
                        if (mistakeStart < mistakeEnd)
                        {
                            r.SetRange(mistakeStart, mistakeEnd);
                            XUtilities.SetUnderlineAndColor(r, WdUnderline.wdUnderlineNone);
                            XUtilities.Refresh(r);
                        }
                        mistakeStart = -1;
                    }
                }
                if (mistakeStart >= 0)
                {
                    int mistakeEnd = i;
                    if (mistakeStart < mistakeEnd)
                    {
                        r.SetRange(mistakeStart, mistakeEnd);
                        XUtilities.SetUnderlineAndColor(r, WdUnderline.wdUnderlineNone);
                        XUtilities.Refresh(r);
                    }
                }
            }
            else if (underline == MistakeUnderline && underlineColor == _underlineColor)
            {
                XUtilities.SetUnderlineAndColor(_range, WdUnderline.wdUnderlineNone);
                XUtilities.Refresh(_range);
            }

            int it;
            r = _range.Duplicate;

            // Example: for sentence 20 to 30 with the left neighbour ending at 18, only position
            // 19 is checked. With no left neighbour the limit is -1, so the walk can reach
            // position 0.
            for (it = _range.Start - 1; it > left; it--)
            {
                r.SetRange(it, it + 1);
                GetUnderlineAndColor(r, out underline, out underlineColor);
                if (underline != MistakeUnderline || underlineColor != _underlineColor)
                {
                    break;
                }
                XUtilities.SetUnderlineAndColor(r, WdUnderline.wdUnderlineNone);
                XUtilities.Refresh(r);
            }

            r = _range.Duplicate;
            // With the right neighbour starting at 32, positions 30 and 31 are checked; with no
            // right neighbour the walk may go to the end of the story.
            for (it = _range.End; it < right; it++)
            {
                r.SetRange(it, it + 1);
                GetUnderlineAndColor(r, out underline, out underlineColor);
                if (underline != MistakeUnderline || underlineColor != _underlineColor)
                {
                    break;
                }
                XUtilities.SetUnderlineAndColor(r, WdUnderline.wdUnderlineNone);
                XUtilities.Refresh(r);
            }
        }

        /// <summary>
        /// Limits come from the neighbouring sentence tags, so the cleanup never reaches into them;
        /// null neighbours mean the story's start or end.
        /// </summary>
        public void CleanCreepedFormatting(XSentenceTag left, XSentenceTag right)
        {
            int leftLimit = -1;
            int rightLimit = _range.StoryLength;
            if (left != null)
            {
                leftLimit = left.Range.End;
            }
            if (right != null)
            {
                rightLimit = right.Range.Start;
            }
            CleanCreepedFormatting(leftLimit, rightLimit);
        }

        public void RestoreMarkFormatting(XSentenceTag left, XSentenceTag right)
        {
            RestoreMarkFormatting(left, right, true);
        }

        /// <summary>
        /// Undoes MarkMistakes or MarkPlagiarism. It clears the underline on all marked ranges,
        /// removes lingering marks, then reapplies the saved user underlines. With forgetMarkRanges
        /// false, the saved underlines and ranges are kept. If nothing was saved, only the state is
        /// reset.
        /// </summary>
        public void RestoreMarkFormatting(XSentenceTag left, XSentenceTag right, bool forgetMarkRanges)
        {
            // Running off the main thread is reported but not prevented; the restore still
            // proceeds.
            if (!XCore.InMainThread())
            {
                XErrorManager.Instance.ShowError(new Exception("Restore formatting not in main thread"));
            }
            if (_markState == MarkStates.Marked)
            {
                _markState = MarkStates.Unmarking;
                if (_underlines != null)
                {
                    foreach (Range r in _markedRanges)
                    {
                        XUtilities.SetUnderlineAndColor(r, WdUnderline.wdUnderlineNone);
                    }
                    XUtilities.Refresh(_range);
                    CleanCreepedFormatting(left, right);
                    try
                    {
                        // If reapplying fails, the state goes back to NotMarked before rethrowing,
                        // so the tag can be marked again instead of staying in Unmarking.
                        _underlines.Apply();
                    }
                    catch (Exception)
                    {
                        _markState = MarkStates.NotMarked;
                        throw;
                    }
                    XUtilities.Refresh(_range);
                    if (forgetMarkRanges)
                    {
                        _underlines = null;
                        _markedRanges = null;
                        _mostRightMarkedRange = null;
                        _mostLeftMarkedRange = null;
                    }
                }
                _markState = MarkStates.NotMarked;
            }
        }

        /// <summary>
        /// Marks the whole sentence range with a lavender wavy underline and starts a new
        /// marked-range list.
        /// </summary>
        internal void MarkPlagiarism(XPlagiarism p)
        {
            if (_markState == MarkStates.NotMarked)
            {
                _markState = MarkStates.Marking;
                _underlineColor = WdColor.wdColorLavender;
                _markedRanges = new LinkedList<Range>();
                XUtilities.SetUnderlineAndColor(_range, MistakeUnderline, _underlineColor);
                XUtilities.Refresh(_range);
                _markState = MarkStates.Marked;
            }
        }

        /// <summary>
        /// Marks the sentence's non-ignored mistakes of one category. All their ranges are saved
        /// before any is marked, so overlapping mistakes do not save another mistake's fresh mark
        /// as a user underline. Returns true when at least one mistake was marked; otherwise the
        /// state returns to NotMarked and false is returned. A call made while not in NotMarked
        /// returns false and changes nothing.
        /// </summary>
        internal bool MarkMistakes(MistakeCategory category)
        {
            if (_markState == MarkStates.NotMarked)
            {
                _markState = MarkStates.Marking;

                if (!XCore.InMainThread())
                {
                    XErrorManager.Instance.ShowError(new Exception("Mark mistakes not in main thread"));
                }
                // The lock on Mistakes keeps other code that locks the same list from changing it
                // while it is enumerated and marked.
                lock (_sentence.Mistakes)
                {
                    // The category picks the colour: green for grammar, blue for word choice
                    // (Enhancement), red for spelling. Any other category keeps the previous colour.
                    switch (category)
                    {
                        case MistakeCategory.Grammar:
                            {
                                _underlineColor = WdColor.wdColorGreen;
                                break;
                            }
                        case MistakeCategory.Enhancement:
                            {
                                _underlineColor = WdColor.wdColorBlue;
                                break;
                            }
                        case MistakeCategory.Spelling:
                            {
                                _underlineColor = WdColor.wdColorRed;
                                break;
                            }
                    }

                    List<XMistakeTag> markMistakes = new List<XMistakeTag>(10);
                    foreach (XMistake m in _sentence.Mistakes)
                    {
                        // A mistake with no tag has no range to mark, so it is logged and left
                        // out.
                        if (m.Category == category && !m.IsIgnored())
                        {
                            if (m.Tag != null)
                            {
                                markMistakes.Add((XMistakeTag)m.Tag);
                            }
                            else
                            {
                                XLogger.LogMessage("Tag is null!" + m.TextContainingMistake);
                            }
                        }
                    }

                    if (markMistakes.Count > 0)
                    {
                        _underlines = new XUnderlines();
                        _markedRanges = new LinkedList<Range>();
                        XUtilities.Refresh(_range);
                        foreach (XMistakeTag tag in markMistakes)
                        {
                            SaveUnderlines(tag.Range);
                        }
                        foreach (XMistakeTag tag in markMistakes)
                        {
                            tag.Mark(MistakeUnderline, _underlineColor);
                        }
                        XUtilities.Refresh(_range);
                        _markState = MarkStates.Marked;
                        return true;
                    }
                }
                _markState = MarkStates.NotMarked;
            }
            return false;
        }

        /// <summary>
        /// The setter lets callers force the state, bypassing the transitions guarded above.
        /// </summary>
        public MarkStates MarkState
        {
            get { return _markState; }
            set { _markState = value; }
        }

        /// <summary>
        /// True once the sentence's range is missing, has no text, or is empty, for example after
        /// its text was deleted.
        /// </summary>
        public bool Erased
        {
            get { return _range == null || _range.Text == null || (_range.Start == _range.End); }
        }
    }

}
