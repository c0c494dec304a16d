// Stands in for Word/Outlook: the host program that loads the add-in. These are the user's actions,
// one typed command a line, each run on the UI thread (see Host.ReadCommands); "help" lists them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace OfficeHost
{
    class Commands
    {
        private const string Help =
@"ribbon                      the ribbon's (or command bar's) controls, labels and states
press <id|label>            press a ribbon control or a command-bar button (e.g. press Check)
text                        the document, each mark shown as [text|wavy red], [text|bg tan]
find <text>                 where a text is in the document (positions for the commands below)
select <start> <end>        select a range
type <pos> <text>           type text at a position
delete <start> <length>     delete text
rightclick <pos>            right-click there: the ""Text"" menu's entries are listed
click <caption>             click a menu entry or a command-bar button by its caption
save | print | close        as the user does in Word (close: the mail's inspector in Outlook)
autosave                    Word's autosave interval (Options.SaveInterval, minutes)
pane                        what the check pane shows (tabs, counts, mistake, buttons)
panebutton <text>           click a button, link, tab, option or list entry in the pane
forms                       the open windows and what they show (fields numbered)
formbutton <title> <text>   click a button/option/link in the window with that title
                            (an untitled window: formbutton <text>, e.g. formbutton Undo)
formtext <title> <n> <text> type text into field n of that window
closeform <title>           close that window with its title bar's close button
wait <ms>                   let the UI run (default 1000)
quit                        close Word/Outlook (end of input does too)";

        private readonly Host _host;

        public Commands(Host host)
        {
            _host = host;
        }

        public void Run(string line)
        {
            string[] parts = line.Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            Host.Try(parts[0], () => Do(parts[0].ToLowerInvariant(), arg));
        }

        private WordDocument Doc
        {
            get
            {
                if (_host.Document == null)
                {
                    throw new InvalidOperationException("no document is open");
                }
                return _host.Document;
            }
        }

        private WordApplication DocWord { get { return (WordApplication)Doc.Application; } }

        private void Do(string command, string arg)
        {
            string[] a = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (command)
            {
                case "help":
                    Host.Say(Help);
                    break;
                case "ribbon":
                    Host.Say(_host.NoRibbon || _host.Ribbon == null ? CommandBarsText() : _host.Ribbon.Describe());
                    break;
                case "press":
                    if (!(_host.Ribbon != null && _host.Ribbon.Press(arg)) && !ClickBar(arg))
                    {
                        Host.Say("no ribbon control or command-bar button \"" + arg + "\"");
                    }
                    break;
                case "text":
                    Host.Say(Doc.RenderMarks().TrimEnd('\n'));
                    break;
                case "find":
                    Find(arg);
                    break;
                case "select":
                    Doc.Select(int.Parse(a[0]), int.Parse(a[1]));
                    Host.Say("selected [" + a[0] + "," + a[1] + "): \"" + Shown(Doc.Text.Substring(int.Parse(a[0]), int.Parse(a[1]) - int.Parse(a[0]))) + "\"");
                    break;
                case "type":
                    Doc.TypeText(int.Parse(a[0]), arg.Substring(arg.IndexOf(' ') + 1));
                    break;
                case "delete":
                    Doc.DeleteText(int.Parse(a[0]), int.Parse(a[1]));
                    break;
                case "rightclick":
                    RightClick(int.Parse(a[0]));
                    break;
                case "click":
                    if (!ClickBar(arg))
                    {
                        Host.Say("no visible menu entry or button \"" + arg + "\"");
                    }
                    break;
                case "save":
                    Save();
                    break;
                case "print":
                    Host.Say(DocWord.PrintDocument(Doc) ? "print cancelled" : "printed (" + Doc.PrintCount + " time(s))");
                    break;
                case "close":
                    Close();
                    break;
                case "autosave":
                    Host.Say("autosave every " + DocWord.Options.SaveInterval + " minute(s)" + (DocWord.Options.SaveInterval == 0 ? " (off)" : ""));
                    break;
                case "pane":
                    Pane();
                    break;
                case "panebutton":
                    Control pane = PaneRoot();
                    if (pane == null)
                    {
                        Host.Say("no check pane is shown");
                    }
                    else if (!UiText.Click(pane, arg))
                    {
                        Host.Say("nothing shown in the pane reads \"" + arg + "\"");
                    }
                    break;
                case "forms":
                    Forms();
                    break;
                case "formbutton":
                    FormButton(arg);
                    break;
                case "formtext":
                    FormText(arg);
                    break;
                case "closeform":
                    string none;
                    Form form = FormByTitle(arg, out none);
                    if (form != null)
                    {
                        form.Close();
                    }
                    break;
                default:
                    Host.Say("unknown command \"" + command + "\"; type help");
                    break;
            }
        }

        private static string Shown(string text)
        {
            return text.Replace("\r", "\\n");
        }

        private void Find(string what)
        {
            string text = Doc.Text;
            int i = text.IndexOf(what, StringComparison.Ordinal);
            if (i < 0)
            {
                Host.Say("\"" + what + "\" is not in the document");
            }
            for (; i >= 0; i = text.IndexOf(what, i + 1, StringComparison.Ordinal))
            {
                Host.Say("\"" + what + "\" at " + i + "-" + (i + what.Length));
            }
        }

        /// <summary>The command bars' buttons (Word's, or the mail inspector's), as Office 2003 shows them.</summary>
        private string CommandBarsText()
        {
            CommandBars bars = _host.Word != null ? _host.Word.CommandBars : (_host.Inspector != null ? _host.Inspector.CommandBars : null);
            if (bars == null)
            {
                return "no inspector is open";
            }
            StringBuilder sb = new StringBuilder();
            foreach (CommandBar bar in bars)
            {
                if (bar.Visible && bar.Type != MsoBarType.msoBarTypePopup)
                {
                    sb.AppendLine("command bar \"" + bar.Name + "\":");
                    foreach (CommandBarControl c in bar.Controls)
                    {
                        if (c.Visible)
                        {
                            sb.AppendLine("  button \"" + c.Caption + "\"");
                        }
                    }
                }
            }
            return sb.ToString().TrimEnd();
        }

        private bool ClickBar(string caption)
        {
            if (_host.Word != null)
            {
                return _host.Word.ClickControl(caption);
            }
            return _host.Inspector != null && _host.Inspector.ClickControl(caption);
        }

        private void RightClick(int position)
        {
            IList<CommandBarControl> shown = DocWord.RightClick(Doc, position);
            Host.Say(shown.Count == 0 ? "(no menu)" : "menu \"Text\":");
            foreach (CommandBarControl c in shown)
            {
                ListControl(c, "  ");
            }
        }

        private static void ListControl(CommandBarControl c, string indent)
        {
            if (!c.Visible)
            {
                return;
            }
            CommandBarPopup popup = c as CommandBarPopup;
            Host.Say(indent + (c.BeginGroup ? "---- " : "") + c.Caption + (popup != null ? " >" : ""));
            if (popup != null)
            {
                foreach (CommandBarControl inner in popup.Controls)
                {
                    ListControl(inner, indent + "    ");
                }
            }
        }

        /// <summary>Saves as Word does (the add-in hears DocumentBeforeSave first) and writes the text back to the file.</summary>
        private void Save()
        {
            if (DocWord.SaveDocument(Doc))
            {
                Host.Say("save cancelled");
                return;
            }
            string path = _host.DocumentPath;
            if (_host.Word != null && !Doc.ReadOnly && File.Exists(path))
            {
                File.WriteAllText(path, Doc.Text.TrimEnd('\r').Replace("\r", Environment.NewLine) + Environment.NewLine);
                Host.Say("saved " + path);
            }
            else
            {
                Host.Say("saved (" + Doc.SaveCount + " time(s))");
            }
        }

        private void Close()
        {
            if (_host.Word != null)
            {
                if (_host.Word.CloseDocument(Doc))
                {
                    Host.Say("close cancelled");
                    return;
                }
            }
            else
            {
                _host.Outlook.CloseInspector(_host.Inspector);
                _host.Inspector = null;
            }
            _host.Document = null;
            Host.Say("closed; no document is open");
        }

        /// <summary>The check pane: the shown window holding the add-in's SpellcheckControl.</summary>
        private static Control PaneRoot()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible))
            {
                Control c = UiText.Find(f, x => x.GetType().Name == "SpellcheckControl");
                if (c != null && c.Visible)
                {
                    return c;
                }
            }
            return null;
        }

        private void Pane()
        {
            Control pane = PaneRoot();
            Host.Say(pane == null ? "no check pane is shown" : UiText.Describe(pane, null));
        }

        private void Forms()
        {
            List<Form> forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
            if (forms.Count == 0)
            {
                Host.Say("no window is open");
            }
            foreach (Form f in forms)
            {
                bool isPane = UiText.Find(f, x => x.GetType().Name == "SpellcheckControl") != null;
                Host.Say("window \"" + f.Text + "\" (" + f.GetType().Name + (f.Modal ? ", dialog" : "") + ")"
                    + (isPane ? ": the check pane, see pane" : ":"));
                if (!isPane)
                {
                    Host.Say(UiText.Describe(f, null));
                }
            }
        }

        /// <summary>
        /// The shown window whose title the argument starts with (the longest such title, an untitled
        /// one if none); rest is what follows.
        /// </summary>
        private static Form FormByTitle(string arg, out string rest)
        {
            Form found = null;
            rest = null;
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible))
            {
                string title = f.Text ?? "";
                if (arg.StartsWith(title, StringComparison.OrdinalIgnoreCase) && (title.Length == 0 || arg.Length == title.Length || arg[title.Length] == ' ')
                    && (found == null || title.Length > found.Text.Length || (title.Length == found.Text.Length && f.Modal)))
                {
                    found = f;
                    rest = arg.Substring(title.Length).Trim();
                }
            }
            if (found == null)
            {
                Host.Say("no open window has a title that starts \"" + arg + "\" (see forms)");
            }
            return found;
        }

        private void FormButton(string arg)
        {
            string text;
            Form f = FormByTitle(arg, out text);
            if (f != null && !UiText.Click(f, text))
            {
                Host.Say("nothing in \"" + f.Text + "\" reads \"" + text + "\"");
            }
        }

        private void FormText(string arg)
        {
            string rest;
            Form f = FormByTitle(arg, out rest);
            if (f == null)
            {
                return;
            }
            string[] p = rest.Split(new[] { ' ' }, 2);
            List<Control> fields = new List<Control>();
            UiText.Describe(f, fields);
            int n;
            if (!int.TryParse(p[0], out n) || n < 1 || n > fields.Count)
            {
                Host.Say("\"" + f.Text + "\" has fields 1-" + fields.Count + " (see forms)");
                return;
            }
            Control field = fields[n - 1];
            field.Focus();
            field.Text = p.Length > 1 ? p[1] : "";
        }
    }
}
