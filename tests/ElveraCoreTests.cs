/*
 * Helpers S and M build sentences and mistakes that the UI tests also use. XLoginResults maps
 * numeric and string server errors to LoginResult. XMistakes and XMistakeList sort, count, ignore
 * and step through mistakes. XPlagiarisms is checked against a one-request HttpListener that
 * answers with a given status and body. That helper also checks the posted form body, then resets
 * XCore.TrialMode, a static field shared with other tests.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Elvera;
using Xunit;

// Elvera's own rules: server error codes, mistakes sorted and stepped through, plagiarism answers.
public class ElveraCoreTests
{
    /// <summary>
    /// Every sentence gets the same text and second argument. Only Index differs, and the list
    /// tests rely on it for document order.
    /// </summary>
    internal static XSentence S(int index) { return new XSentence("Some text here.", 1) { Index = index }; }

    /// <summary>
    /// The mistake is registered with its sentence. Its class name alone is what places it in
    /// XMistakes.
    /// </summary>
    internal static XMistake M(XSentence s, string mistakeClass)
    {
        var m = new XMistake(s) { MistakeClass = mistakeClass };
        s.AddMistake(m);
        return m;
    }

    [Theory]
    [InlineData(2L, LoginResult.WrongPassword)]
    [InlineData(12L, LoginResult.UnknowAnswer)]
    public void ErrorCodeMapsToLoginResult(long code, LoginResult expected)
    {
        Assert.Equal(expected, XLoginResults.Instance.GetLoginResult(code));
    }

    [Theory]
    [InlineData("3", LoginResult.EmailIsUsed)] // the server code, not the enum's own number
    [InlineData("notloggedin", LoginResult.NotLoggedIn)]
    [InlineData("nonsense", LoginResult.UnknowAnswer)]
    [InlineData("", LoginResult.UnknowAnswer)]
    public void ErrorStringMapsToLoginResult(string error, LoginResult expected)
    {
        Assert.Equal(expected, XLoginResults.Instance.GetLoginResult(error));
    }

    [Fact]
    public void MistakesAreSortedIntoCategoriesAndTypeLists()
    {
        var mistakes = new XMistakes();
        var s = S(0);
        // Misspelling goes to spelling and OverusedWord to enhancement. The other three, including
        // the made-up "Unlisted", are counted as grammar.
        var spelling = M(s, "Misspelling");
        var enhancement = M(s, "OverusedWord");
        var capitalization = M(s, "Capitalization");
        var article = M(s, "Article");
        var unlisted = M(s, "Unlisted");
        foreach (var m in new[] { spelling, enhancement, capitalization, article, unlisted })
            mistakes.Add(m);

        Assert.Equal(new[] { spelling }, mistakes.SpellingMistakes);
        Assert.Equal(new[] { enhancement }, mistakes.EnhancementMistakes);
        Assert.Equal(3, mistakes.GrammarMistakes.Count);
        // Type lists follow the GrammarTypes order; a class not named there is counted, not listed.
        Assert.Equal(new[] { "Article", "Capitalization" },
            mistakes.GrammarMistakes.EnumerateMistakeLists().Select(l => l.First().MistakeClass));

        // Ignoring one Article mistake marks that mistake ignored and drops the grammar count from
        // 3 to 2. The undo takes only the class name and clears the mark again.
        mistakes.IgnoreAllMistakesOfType(article);
        Assert.True(article.IsIgnored());
        Assert.Equal(2, mistakes.GrammarMistakes.Count);
        mistakes.UndoIgnoreAllMistakesOfType("Article");
        Assert.False(article.IsIgnored());
    }

    [Fact]
    public void MistakeListKeepsDocumentOrderAndSteps()
    {
        XSentence s0 = S(0), s1 = S(1), s2 = S(2);
        // The mistakes are made out of document order and added shuffled. The list still orders
        // them by sentence Index, and within s1 by the order they were added to the sentence: b1
        // before b2.
        var c = M(s2, "Article");
        var b1 = M(s1, "Article");
        var b2 = M(s1, "Article");
        var a = M(s0, "Article");
        var list = new XMistakeList();
        foreach (var m in new[] { c, b2, a, b1 })
            list.Add(m);

        Assert.Equal(new[] { a, b1, b2, c }, list);
        Assert.Same(c, list.Current); // the first one added holds the cursor
        // From a at the start, MovePrev fails. Two MoveNext calls then land on b2, with b1 before
        // it.
        list.MoveToFirst();
        Assert.False(list.MovePrev());
        Assert.True(list.MoveNext() && list.MoveNext());
        Assert.Same(b2, list.Current);
        Assert.Same(b1, list.Prev);
        // Removing the current b2 moves the cursor on to c. Removing c, the last one, moves it
        // back to b1, which then has nothing after it.
        list.Remove(b2);
        Assert.Same(c, list.Current);
        list.Remove(c);
        Assert.Same(b1, list.Current);
        Assert.False(list.HaveNext);
    }

    // Runs XPlagiarisms.StartCheck against a one-shot local server giving this answer.
    static XPlagiarisms CheckPlagiarism(string text, int status, string answer)
    {
        // Binding to port 0 lets the system pick a free port. The TcpListener is stopped so
        // HttpListener can take that port.
        var tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
        tcp.Stop();
        var http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        http.Start();
        string posted = null;
        // Only one request is accepted. The callback keeps the posted body and answers with the
        // given status and body.
        http.BeginGetContext(ar =>
        {
            var ctx = http.EndGetContext(ar);
            posted = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            ctx.Response.StatusCode = status;
            byte[] data = Encoding.UTF8.GetBytes(answer);
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }, null);
        Elvera.Properties.Settings.Default["UrlPlagiarism"] = "http://127.0.0.1:" + port + "/api/check/2/plagiarism";
        try
        {
            var done = new ManualResetEventSlim();
            var result = XPlagiarisms.StartCheck(text, p => done.Set());
            Assert.True(done.Wait(30000));
            // posted is set before the response is closed, so it is filled once the answer has
            // arrived. The case-insensitive compare also accepts lowercase percent-escapes from
            // the client's encoder.
            Assert.EndsWith("&text=" + WebUtility.UrlEncode(text), posted, System.StringComparison.OrdinalIgnoreCase);
            return result;
        }
        finally
        {
            http.Close();
            // TrialMode is set back to NotTrial because it is static and shared.
            XCore.TrialMode = TrialMode.NotTrial;
        }
    }

    [Fact]
    public void PlagiarismAnswerGivesMatchesAndPercent()
    {
        // The ranges end exclusive: 0..5 is "Hello", 9..9 is empty, and 6..9 is "big". That covers
        // 8 of the text's 23 characters.
        var p = CheckPlagiarism("Hello big world, hello.", 200,
            "[{\"s\":0,\"e\":5,\"description\":\"Web: a page\"},{\"s\":9,\"e\":9},{\"s\":6,\"e\":9}]");

        Assert.Equal(PlagiarismCheckResult.Checked, p.CheckResult);
        Assert.Equal(new[] { "Hello", "big" }, p.Select(x => x.Text)); // the empty range is dropped
        Assert.Equal("Web: a page", p.Current.Description);
        Assert.Equal(35, p.PlagiarismPercent); // ceil(8 * 100 / 23)
    }

    [Theory]
    [InlineData(200, "{\"error\":\"NotLoggedIn\"}", PlagiarismCheckResult.Error)]
    [InlineData(500, "", PlagiarismCheckResult.Error)]
    public void PlagiarismAnswerWithoutMatches(int status, string answer, PlagiarismCheckResult expected)
    {
        var p = CheckPlagiarism("Some text.", status, answer);
        Assert.Equal(expected, p.CheckResult);
    }

    [Fact]
    public void AssemblyFolderPathIsAbsolute()
    {
        // The path must be absolute and must contain Elvera.dll, because other tests read log.txt
        // from it.
        string dir = XCore.GetAssemblyFolderPath();
        Assert.True(Path.IsPathRooted(dir));
        Assert.True(File.Exists(Path.Combine(dir, "Elvera.dll")));
    }
}
