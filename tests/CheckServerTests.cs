// Elvera's own network paths (XCore, XSentence, XPlagiarisms) against the check service
// stand-in (stubs/CheckServer), run in-process on a free loopback port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Elvera;
using Elvera.Properties;
using Xunit;

[Collection("XCore")] // XCore and Settings are static: share a collection with the other tests that set them
public class CheckServerTests : IDisposable
{
    /// <summary>
    /// A new temporary folder for each test instance. It holds the sources and updates folders the
    /// server reads, and Dispose deletes it with everything inside.
    /// </summary>
    readonly string _dir = Path.Combine(Path.GetTempPath(), "checkserver-" + Guid.NewGuid().ToString("N"));
    readonly CheckServer.Server _server;

    public CheckServerTests()
    {
        // The sources are copied from the test output folder into _dir.
        // PlagiarismFindsTheCopiedSource reads gettysburg.txt from this copy, so the text it sends
        // matches what the server holds.
        string sources = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sources");
        Directory.CreateDirectory(Path.Combine(_dir, "sources"));
        Directory.CreateDirectory(Path.Combine(_dir, "updates"));
        foreach (string f in Directory.GetFiles(sources))
            File.Copy(f, Path.Combine(_dir, "sources", Path.GetFileName(f)));
        // The update check reads this Version.txt through the UrlUpdates address set below.
        File.WriteAllText(Path.Combine(_dir, "updates", "Version.txt"), "9.1\n");
        _server = new CheckServer.Server(_dir);
        _server.Start(0);
        // Every URL below is BaseUrl plus a relative path, so BaseUrl is expected to end in a
        // slash.
        string b = _server.BaseUrl;
        // Settings.Default is shared static state. Each test instance points every XCore URL at
        // its own server before any call is made.
        Settings.Default["UrlCheck"] = b + "api/check/2/check";
        Settings.Default["UrlSignUp"] = b + "api/profile/signup";
        // The <email> and <hash> markers are left in the stored URL template as they are.
        Settings.Default["UrlSubscribe"] = b + "login/hash?email=<email>&passwordHash=<hash>";
        Settings.Default["UrlPlagiarism"] = b + "api/check/2/plagiarism";
        Settings.Default["UrlUpdates"] = b + "updates/";
    }

    public void Dispose()
    {
        // The server is stopped before the folder it serves from is deleted with its subfolders.
        _server.Stop();
        Directory.Delete(_dir, true);
    }

    /// <summary>
    /// A fresh address on each call, so a sign-up never meets an account made by another test or an
    /// earlier run.
    /// </summary>
    static string NewEmail() => "u" + Guid.NewGuid().ToString("N") + "@example.com";

    // Signs up through the stand-in, then logs in through XCore.
    string LogIn(bool paid)
    {
        string email = NewEmail();
        // The account is created straight in the server's store, which skips TryRegister and its
        // dialog. The paid flag decides whether plagiarism checks hit the limits. XCore then logs
        // in with the MD5 of the same "pw".
        _server.Accounts.SignUp(email, "Test User", "pw");
        _server.Accounts.SetPaid(email, paid);
        Assert.Equal(LoginResult.Ok, XCore.TryLogin(email, XCore.GetMd5("pw"), out _));
        return email;
    }

    // Runs a call that may show modal windows (TryRegister's "Can't open link." without a
    // browser, the update dialog), handing each open window to onForm every 100 ms.
    internal static T WithForms<T>(Func<T> call, Action<Form> onForm)
    {
        // A Windows Forms timer ticks only through the thread's message loop, so onForm runs only
        // while call is pumping messages, for example inside a modal dialog.
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            // The list is copied first because onForm may close forms, which changes
            // Application.OpenForms during the loop.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                onForm(f);
        };
        timer.Start();
        // The timer is disposed even when call throws, so no tick reaches a later test.
        try { return call(); }
        finally { timer.Dispose(); }
    }

    static T ClosingForms<T>(Func<T> call) => WithForms(call, f => f.Close());

    static XPlagiarisms CheckPlagiarism(string text)
    {
        var done = new ManualResetEventSlim();
        // StartCheck returns the result object at once, and the callback signals when the answer
        // is in. The wait is capped at 30 seconds.
        XPlagiarisms result = XPlagiarisms.StartCheck(text, p => done.Set());
        Assert.True(done.Wait(30000), "no plagiarism answer");
        return result;
    }

    [Fact]
    public void RegisterThenLogIn()
    {
        string email = NewEmail();
        Assert.Equal(LoginResult.Ok, ClosingForms(() => XCore.TryRegister(email, "Ann Lee", "secret", out _)));
        // The second registration with the same address is not wrapped in ClosingForms, so it is
        // expected to open no window.
        Assert.Equal(LoginResult.EmailIsUsed, XCore.TryRegister(email, "Ann Lee", "secret", out _));
        // A wrong password hash, an unknown address and then the right hash. After that login, a
        // newly registered account is in the Free trial mode.
        Assert.Equal(LoginResult.WrongPassword, XCore.TryLogin(email, XCore.GetMd5("other"), out _));
        Assert.Equal(LoginResult.UserNotFound, XCore.TryLogin(NewEmail(), XCore.GetMd5("secret"), out _));
        Assert.Equal(LoginResult.Ok, XCore.TryLogin(email, XCore.GetMd5("secret"), out _));
        Assert.Equal(TrialMode.Free, XCore.TrialMode);
    }

    [Fact]
    public void CheckSortsEachMistakeIntoItsCategory()
    {
        LogIn(true);
        // One sentence holds one mistake of each category: "Ths", "a" before "apple", and "very".
        // Single fails if any category has none or more than one.
        List<XMistake> mistakes = new XSentence("Ths is a apple and it is very tasty.", 0).Check(null);

        XMistake spelling = mistakes.Single(m => m.Category == MistakeCategory.Spelling);
        Assert.Equal("Ths", spelling.TextContainingMistake);
        Assert.Contains("This", spelling.Replacements);
        XMistake grammar = mistakes.Single(m => m.Category == MistakeCategory.Grammar);
        Assert.Equal("a", grammar.TextContainingMistake);
        Assert.Equal(new[] { "an" }, grammar.Replacements);
        XMistake choice = mistakes.Single(m => m.Category == MistakeCategory.Enhancement);
        Assert.Equal("very", choice.TextContainingMistake);
        Assert.Contains("really", choice.Replacements);
        Assert.Equal("Synonym Suggestions", choice.MistakeClassTitle);
    }

    [Fact]
    public void PlagiarismFindsTheCopiedSource()
    {
        LogIn(true);
        // Line index 2 of the source loses its trailing periods and is put between other
        // sentences. The match must find exactly this span inside the surrounding text.
        string copied = File.ReadAllLines(Path.Combine(_dir, "sources", "gettysburg.txt"))[2].TrimEnd('.');
        XPlagiarisms result = CheckPlagiarism("My essay starts here. " + copied + ". That is all.");

        Assert.Equal(PlagiarismCheckResult.Checked, result.CheckResult);
        XPlagiarism match = result.Single(p => p.Description.StartsWith("Gettysburg Address"));
        Assert.Equal(copied, match.Text);
        Assert.True(result.PlagiarismPercent > 50);
    }

    [Fact]
    public void PlagiarismOfUnpaidAccountReachesTheLimits()
    {
        LogIn(false);
        // On an unpaid account the check reports LimitsReached with no matches.
        // TimeLeftDailyLimitReset must lie between 1 and 86400 seconds (24 * 3600), at most one
        // day.
        XPlagiarisms result = CheckPlagiarism("Four score and seven years ago our fathers brought forth");

        Assert.Equal(PlagiarismCheckResult.LimitsReached, result.CheckResult);
        Assert.Empty(result);
        Assert.InRange(XUser.TimeLeftDailyLimitReset, 1, 24 * 3600);
    }

    [Fact]
    public void UpdateCheckOffersTheNewerVersion()
    {
        // CheckForUpdates is non-public and static, so it is called by reflection. Its bool result
        // is expected to be false once the dialog is cancelled.
        MethodInfo checkForUpdates = typeof(XCore).GetMethod("CheckForUpdates", BindingFlags.NonPublic | BindingFlags.Static);
        // The check runs once a session; the add-in's own login may have run it already.
        typeof(XCore).GetField("_updatesChecked", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // Proxy settings, opened from the update window, close again before it is cancelled.
        var steps = new List<string>();
        // While FormProxy is open modally, the update form is disabled and skipped. So the update
        // form is handled once before the proxy window opens and once after it closes.
        Assert.False(WithForms(() => (bool)checkForUpdates.Invoke(null, null), f =>
        {
            if (f is FormProxy)
            {
                steps.Add("proxy closed");
                f.Close();
            }
            else if (f is Elvera.UI.FormDownloadUpdate && f.Enabled)
            {
                // The label is recorded first and then used to find the button with that text:
                // "Proxy settings..." when nothing is recorded yet, "Cancel" after that.
                steps.Add(steps.Count == 0 ? "Proxy settings..." : "Cancel");
                CalnoRixTests.Descendants(f).OfType<Button>().Single(b => b.Text == steps.Last()).PerformClick();
            }
        }));
        // The order shows that the proxy window opened from the update dialog and closed before
        // Cancel was clicked.
        Assert.Equal(new[] { "Proxy settings...", "proxy closed", "Cancel" }, steps);
    }
}
