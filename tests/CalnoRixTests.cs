// The CalnoRix add-in driven through Connect as Word and Outlook call it (stubs/Office stands in
// for them), against the check service stand-in (stubs/CheckServer) run in-process.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using CalnoRix;
using Elvera;
using OfficeStandIn;
using Ui2007.Office;
using Xunit;

/// <summary>
/// Each test gets its own instance, temp folder and check server, with the static URL setting
/// pointed at that server and a fresh paid account logged in. Dispose shuts the add-in down before
/// stopping the server and deleting the folder. Check results and redraws arrive later through the
/// message loop, so tests call Pump until a condition holds or a timeout passes. The shared "XCore"
/// collection and disabled parallelization keep the static XCore and Settings from being used by
/// two tests at once.
/// </summary>
[Collection("XCore")]
public class CalnoRixTests : IDisposable
{
    /// <summary>
    /// Filled in by the tests as the ribbon would pass it to the callbacks, with Context set to the
    /// document window.
    /// </summary>
    class RibbonControl : IRibbonControl
    {
        public string Id { get; set; }
        public object Context { get; set; }
        public string Tag { get; set; }
    }

    /// <summary>
    /// A new GUID per instance keeps the folders of separate tests apart; Dispose deletes the
    /// folder recursively.
    /// </summary>
    readonly string _dir = Path.Combine(Path.GetTempPath(), "calnorix-" + Guid.NewGuid().ToString("N"));
    readonly CheckServer.Server _server;
    readonly Connect _connect = new Connect();
    /// <summary>
    /// Passed by ref to the connect and shutdown calls; the tests never read it.
    /// </summary>
    Array _custom = new object[0];

    public CalnoRixTests()
    {
        _server = new CheckServer.Server(_dir);
        _server.Start(0);
        // Settings.Default is static, so each test overwrites it with the address of its own
        // server.
        Elvera.Properties.Settings.Default["UrlCheck"] = _server.BaseUrl + "api/check/2/check";
        LogIn(true);
        UserSettings.Instance.ShowStartWindow = false;
    }

    // A new account of the stand-in, paid only when asked, logged in as the add-in saves it.
    void LogIn(bool paid)
    {
        // A fresh GUID gives a new account on every call, so a second LogIn switches the session
        // to another account.
        string email = "u" + Guid.NewGuid().ToString("N") + "@example.com";
        _server.Accounts.SignUp(email, "Test User", "pw");
        _server.Accounts.SetPaid(email, paid);
        // The password goes through XCore.GetMd5, matching what TryLogin is given elsewhere; the
        // out value is discarded.
        Assert.Equal(LoginResult.Ok, XCore.TryLogin(email, XCore.GetMd5("pw"), out _));
    }

    public void Dispose()
    {
        // Shutting the add-in down while the server still runs, and only then stopping the server,
        // lets the add-in's last calls still reach it.
        _connect.OnBeginShutdown(ref _custom);
        _server.Stop();
        Directory.Delete(_dir, true);
    }

    static bool Pump(double seconds, Func<bool> until)
    {
        // Runs Application.DoEvents every 10 ms so posted work and timers can run. The final
        // until() counts a condition that turned true on the last pass; Pump(1, () => false)
        // simply pumps for one second and returns false.
        for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end && !until(); Thread.Sleep(10))
            Application.DoEvents();
        return until();
    }

    // Word with one document, the add-in loaded, its Check button pressed and the check done.
    WordDocument StartWordCheck(WordApplication word, string text, out RibbonControl button)
    {
        WordDocument doc = word.OpenDocument(text);
        _connect.OnConnection(word, Extensibility.ext_ConnectMode.ext_cm_Startup, null, ref _custom);
        _connect.OnStartupComplete(ref _custom);
        // Context is the document's window, as the ribbon passes the window it sits in.
        button = new RibbonControl { Id = "buttonSpellcheck", Context = doc.Window };
        _connect.ButtonSpellcheckPressed(button, true);
        return doc;
    }

    XDocChecker Checker(WordDocument doc)
    {
        // Reads Connect's private _docCheckers field by reflection; the Outlook test expects null
        // for a document with no checker yet.
        var checkers = (XDocCheckers)typeof(Connect).GetField("_docCheckers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_connect);
        return checkers[doc];
    }

    [Fact]
    public void CheckButtonMarksEachCategoryReplacementEditsAndHidingRestoresFormatting()
    {
        var word = new WordApplication();
        WordDocument doc = StartWordCheck(word, "I saw a apple on the table. Thiss is wrong. It is a very nice day.", out RibbonControl button);
        Assert.True(_connect.GetPressed(button));
        SpellcheckControl pane = Checker(doc).SpellcheckUI.SpellcheckControl;
        Assert.True(pane.Visible);
        XMistakes mistakes = pane.Mistakes;
        // The sample text holds one mistake of each kind: "a apple", "Thiss" and "very".
        Assert.True(Pump(20, () => mistakes.GrammarMistakes.Count > 0 && mistakes.SpellingMistakes.Count > 0 && mistakes.EnhancementMistakes.Count > 0));

        // The grammar tab is shown first; each tab shown marks its own category.
        Assert.True(Pump(5, () => doc.RenderMarks().Contains("[a|wavy green")));
        // Navigating to a spelling mistake shows its tab, so the red mark appears and the grammar
        // mark on "a" goes away.
        pane.DoAction(mistakes.SpellingMistakes.First(), Elvera.Actions.Navigate, null);
        Assert.True(Pump(5, () => doc.RenderMarks().Contains("[Thiss|wavy red, bg tan]")));
        Assert.DoesNotContain("[a|", doc.RenderMarks());
        pane.DoAction(mistakes.EnhancementMistakes.First(), Elvera.Actions.Navigate, null);
        Assert.True(Pump(5, () => doc.RenderMarks().Contains("[very|wavy blue")));

        // Replacing "Thiss" with "This" edits the text, and the spelling list then empties.
        pane.DoAction(mistakes.SpellingMistakes.First(), Elvera.Actions.Replace, "This");
        Assert.True(Pump(5, () => doc.Text.Contains("This is wrong.")));
        Assert.True(Pump(5, () => mistakes.SpellingMistakes.Count == 0));

        _connect.ButtonSpellcheckPressed(button, false);
        // Unmarking happens after the call returns, so messages are pumped for a second before the
        // marks are checked.
        Pump(1, () => false);
        Assert.False(_connect.GetPressed(button));
        Assert.DoesNotContain("|", doc.RenderMarks());
    }

    [Fact]
    public void UnpaidAccountGetsTheFreeModePanelAndNoCheckUntilLoggedInPaid()
    {
        LogIn(false);
        var word = new WordApplication();
        WordDocument doc = StartWordCheck(word, "I saw a apple. Thiss is wrong.", out RibbonControl button);
        SpellcheckControl pane = Checker(doc).SpellcheckUI.SpellcheckControl;
        // Pass 0 checks free mode after the first press, then toggles the button. Pass 1 checks
        // again, logs in a paid account and toggles once more. Only after the loop is the check
        // expected to mark the text.
        for (int showing = 0; showing < 2; showing++)
        {
            Pump(3, () => false);
            Assert.Equal(TrialMode.Free, XCore.TrialMode);
            Assert.True(Descendants(pane).OfType<Elvera.UI.UserControlTrial>().Single().Visible);
            Assert.Equal(0, pane.Mistakes.GrammarMistakes.Count + pane.Mistakes.SpellingMistakes.Count);
            Assert.DoesNotContain("|", doc.RenderMarks());
            // The free-mode panel shows inside the pane; no modal window may open.
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Modal);
            if (showing == 1)
                LogIn(true); // as the profile form logs in under another account
            _connect.ButtonSpellcheckPressed(button, false);
            _connect.ButtonSpellcheckPressed(button, true);
        }
        Assert.True(Pump(20, () => doc.RenderMarks().Contains("[a|wavy green")));
    }

    /// <summary>
    /// Pre-order walk: each child comes before its own descendants.
    /// </summary>
    internal static System.Collections.Generic.IEnumerable<Control> Descendants(Control c) =>
        c.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));

    [Fact]
    public void ContextMenuOffersTheMistakeAndItsReplacementEditsTheText()
    {
        var word = new WordApplication();
        WordDocument doc = StartWordCheck(word, "I saw a apple.", out _);
        XMistakes mistakes = Checker(doc).SpellcheckUI.SpellcheckControl.Mistakes;
        Assert.True(Pump(20, () => mistakes.GrammarMistakes.Count > 0));

        var menu = word.RightClick(doc, doc.Text.IndexOf(" apple"));
        Assert.Contains("Articles", menu.Select(c => c.Caption));
        Assert.True(word.ClickControl("an"));
        Assert.True(Pump(5, () => doc.Text.StartsWith("I saw an apple.")));
        Assert.True(Pump(5, () => mistakes.GrammarMistakes.Count == 0));
        // Nothing is offered where there is no mistake.
        Assert.DoesNotContain("Articles", word.RightClick(doc, 1).Select(c => c.Caption));
    }

    [Fact]
    public void SaveHidesThePaneAndMarksFirstAndAutosaveComesBack()
    {
        var word = new WordApplication();
        WordDocument doc = StartWordCheck(word, "I saw a apple.", out RibbonControl button);
        Assert.True(Pump(20, () => doc.RenderMarks().Contains("[a|wavy green")));
        // While the check is on, the save interval is 0; after the save hides the pane it is 10
        // again.
        Assert.Equal(0, word.Options.SaveInterval);

        // Moving the selection over a mark gives the text its own formatting there.
        doc.Select(doc.Text.IndexOf(" a ") + 1, doc.Text.IndexOf(" a ") + 2);
        Assert.DoesNotContain("[a|", doc.RenderMarks());

        Assert.False(word.SaveDocument(doc));
        Assert.False(_connect.GetPressed(button));
        Assert.DoesNotContain("|", doc.RenderMarks());
        Assert.Equal(10, word.Options.SaveInterval);
    }

    [Fact]
    public void RibbonXmlCallsOnlyWhatConnectImplements()
    {
        foreach (string id in new[] { "Microsoft.Word.Document", "Microsoft.Outlook.Mail.Compose" })
        {
            string xml = _connect.GetCustomUI(id);
            Assert.Contains("id=\"buttonSpellcheckInReview\"", xml);
            // Captures the callback name of onLoad, onAction and every get… attribute; for
            // example, onAction="X" gives X, which must be a public method of Connect.
            foreach (Match m in Regex.Matches(xml, "(?:onLoad|onAction|get\\w+)=\"(\\w+)\""))
                Assert.NotNull(typeof(Connect).GetMethod(m.Groups[1].Value));
        }
        // Ribbon ids other than the two above get an empty string.
        Assert.Equal("", _connect.GetCustomUI("Microsoft.Excel.Workbook"));
    }

    [Fact]
    public void Outlook2003CommandBarChecksTheMailAndClosingItsInspectorRestoresFormatting()
    {
        // Version 11 makes the add-in use the command bar instead of the ribbon.
        var outlook = new OutlookApplication { Version = "11.0.8169" };
        _connect.OnConnection(outlook, Extensibility.ext_ConnectMode.ext_cm_Startup, null, ref _custom);
        _connect.OnStartupComplete(ref _custom);
        OutlookInspector inspector = outlook.OpenInspector("I saw a apple.");

        Assert.True(inspector.ClickControl("Check"));
        Assert.Null(Checker(inspector.Document)); // the Outlook bar runs its action from a timer, not in the click
        Assert.True(Pump(20, () => inspector.Document.RenderMarks().Contains("[a|wavy green")));
        outlook.CloseInspector(inspector);
        Assert.DoesNotContain("|", inspector.Document.RenderMarks());
        // Closing the inspector removes its checker as well as its marks.
        Assert.Null(Checker(inspector.Document));
    }
}
