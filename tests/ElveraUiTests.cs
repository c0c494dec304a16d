/*
 * The controls are driven with no worker behind them. Each command a control posts is collected in
 * a list, and the test fills it in and runs its callback. Controls that need window handles are
 * placed on a shown Form. Private parts are reached by reflection through Field and
 * LinkLabel.OnLinkClicked. ErrorDialogTests pumps the error box with CheckServerTests.WithForms
 * and then reads log.txt from the assembly folder.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Elvera;
using Xunit;

public class ElveraUiTests
{
    [Fact]
    public void PlagiarismCheckReportsPercentAndStepsThroughMatchesInOrder()
    {
        // TrialMode is static state that other tests change, so it is fixed here first.
        XCore.TrialMode = TrialMode.NotTrial;
        var posted = new List<XCommand>();
        // Commands are collected instead of run. The test then plays the worker by filling
        // Plagiarisms and calling the callback.
        var control = new PlagiarismControl { PostPlagiarismCommand = posted.Add };
        LinkedList<XPlagiarism> marked = null;
        control.ShowPlagiarism = l => marked = l;
        // -2 shows that PlagiarismChecked was never raised.
        int percent = -2;
        control.PlagiarismChecked += (s, e) => percent = e.Data;

        control.CheckPlagiarism();
        var check = Assert.IsType<XPlagiarismCommand>(Assert.Single(posted));
        Assert.Equal(Actions.CheckPlagiarism, check.Action);
        var a = new XPlagiarism { Start = 0, End = 4, Text = "Four" };
        var b = new XPlagiarism { Start = 10, End = 15, Text = "Fifth" };
        check.Plagiarisms.AddLast(a);
        check.Plagiarisms.AddLast(b);
        // A percent of 9 raises PlagiarismChecked with Data 9 and hands the command's own list to
        // ShowPlagiarism.
        check.PlagiarismCheckedCallback(9);

        Assert.Equal(9, percent);
        Assert.Same(check.Plagiarisms, marked);
        control.GoNext();
        control.GoNext(); // past the last: nothing posted
        control.GoPrev();
        // The three highlights are a when the answer arrives, b from the first GoNext, and a again
        // from GoPrev.
        var highlighted = posted.Skip(1).Cast<XHighlightPlagiarismCommand>().Select(c => c.Plagiarism);
        Assert.Equal(new[] { a, b, a }, highlighted);
    }

    [Fact]
    public void FailedPlagiarismCheckReportsNoPercentAndHighlightsNothing()
    {
        var posted = new List<XCommand>();
        var control = new PlagiarismControl { PostPlagiarismCommand = posted.Add };
        bool reported = false;
        control.PlagiarismChecked += (s, e) => reported = true;

        control.CheckPlagiarism();
        var check = (XPlagiarismCommand)posted[0];
        check.Plagiarisms.AddLast(new XPlagiarism { Start = 0, End = 3 });
        // A percent of -1 is a failure. No event is raised, and GoNext posts nothing even though
        // the list holds a match.
        check.PlagiarismCheckedCallback(-1);
        control.GoNext();

        Assert.False(reported);
        Assert.Single(posted);
    }

    /// <summary>
    /// Reads a private instance field by its name. A wrong name makes GetField return null, and the
    /// call throws.
    /// </summary>
    static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);

    [Fact]
    public void PaneStepsOnlyOntoTabsThatHaveACount()
    {
        // The form is shown so the pane gets handles and layout. DoEvents then runs any queued
        // messages before navigating.
        using (var form = new Form())
        {
            var pane = new SpellcheckControl { Dock = DockStyle.Fill };
            form.Controls.Add(pane);
            form.Show();
            var mistakes = new XMistakes();
            pane.Mistakes = mistakes;
            XMistake spelling = ElveraCoreTests.M(ElveraCoreTests.S(0), "Misspelling");
            mistakes.Add(spelling); // the spelling tab gets a count; grammar and synonyms have none yet
            Application.DoEvents();
            // Navigating to the spelling mistake selects index 1. Both neighbouring tabs have no
            // count, so neither GoNextTab nor GoPrevTab moves away.
            pane.DoAction(spelling, Actions.Navigate, null);
            var tabs = Field<TabControl>(pane, "tabControlMain");
            Assert.Equal(1, tabs.SelectedIndex);

            pane.GoNextTab();
            Assert.Equal(1, tabs.SelectedIndex);
            pane.GoPrevTab();
            Assert.Equal(1, tabs.SelectedIndex);
        }
    }

    [Fact]
    public void TypeListSaysWhenThereAreNoMistakesAndDropsItsOldRows()
    {
        var mistakes = new XMistakes();
        var control = new MistakeTypesControl { MistakeTypesList = mistakes.GrammarMistakes };
        // An empty list shows one child, the "No mistakes" label.
        Assert.Equal("No mistakes", control.Controls.Cast<Control>().Single().Text);

        mistakes.Add(ElveraCoreTests.M(ElveraCoreTests.S(0), "Article"));
        control.MistakeTypesList = mistakes.GrammarMistakes;
        // Setting the same list again builds new rows and disposes the row made before.
        Control row = control.Controls.Cast<Control>().Single();
        control.MistakeTypesList = mistakes.GrammarMistakes;
        Assert.True(row.IsDisposed);
    }

    [Fact]
    public void DetailsLinkExplainsTheShownMistakeAfterTheListMovedOn()
    {
        using (var form = new Form())
        {
            var control = new MistakeListControl { Dock = DockStyle.Fill };
            form.Controls.Add(control);
            form.Show();
            var mistakes = new XMistakes();
            XMistake m = ElveraCoreTests.M(ElveraCoreTests.S(0), "Article");
            m.ShortDescription = "Wrong article";
            m.LongDescription = "Use an before a vowel.";
            mistakes.Add(m);
            control.Mistakes = mistakes;
            control.CurrentMistakeList = mistakes.GrammarMistakes;
            // The mistake leaves the list after it is shown, so the link must explain the one on
            // screen.
            mistakes.GrammarMistakes.Remove(m); // corrected in the document: the pane still shows it

            var link = Field<LinkLabel>(control, "linkLabelShowDetails");
            // OnLinkClicked is called by reflection to click the link without mouse input.
            typeof(LinkLabel).GetMethod("OnLinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
            Assert.Equal("Use an before a vowel.", Field<Browser>(control, "browserDescription").Text);
        }
    }

    [Fact]
    public void TabControlHandsEachTabTextToPaintTabText()
    {
        using (var form = new Form())
        {
            var tabs = new ElveraTabControl { Dock = DockStyle.Fill };
            form.Controls.Add(tabs);
            tabs.TabPages.Add("Grammar");
            tabs.TabPages.Add("Spelling");
            var painted = new List<int>();
            tabs.PaintTabText += (s, e) => { Assert.NotNull(e.Graphics); painted.Add(e.TabIndex); };
            form.Show();
            // DrawToBitmap renders the control, which raises PaintTabText with a Graphics for each
            // tab.
            using (var bmp = new Bitmap(300, 200))
                tabs.DrawToBitmap(bmp, new Rectangle(0, 0, 300, 200));
            Assert.Contains(0, painted);
            Assert.Contains(1, painted);
        }
    }

    [Fact]
    public void BrowserShowsServerDescriptionAsPlainText()
    {
        // Tags are dropped, &quot; is decoded and <br/> becomes a newline. Null gives the empty
        // string.
        Assert.Equal("Use \"an\"\nbefore a vowel.", Browser.ToPlainText("<p><b>Use</b> &quot;an&quot;<br/>before a <i>vowel</i>.</p>"));
        Assert.Equal("", Browser.ToPlainText(null));
    }
}

public class ErrorDialogTests
{
    [Fact]
    public void ErrorIsShownToTheUserAndLogged()
    {
        var seen = new List<string>();
        // The modal error box is pumped by WithForms, and its title is recorded before it is
        // closed. The lambda returns 0 only because WithForms needs a result.
        CheckServerTests.WithForms(() => { XErrorManager.Instance.ShowError(new System.Exception("disk full 42")); return 0; }, f =>
        {
            seen.Add(f.Text);
            f.Close();
        });

        Assert.Contains("Elvera", seen);
        // The message text must also appear in log.txt in the assembly folder.
        string log = System.IO.File.ReadAllText(System.IO.Path.Combine(XCore.GetAssemblyFolderPath(), "log.txt"));
        Assert.Contains("disk full 42", log);
    }
}
