// Stands in for Word/Outlook: the host program that loads the add-in. This reads the add-in's windows
// as a user sees them (texts of the shown controls, in reading order) and clicks their controls by
// the text they show, whatever their type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace OfficeHost
{
    /// <summary>
    /// Turns a window's visible control tree into text lines in reading order, and clicks controls
    /// by the text they show. Describe and Click both walk children through Shown, so they see the
    /// same controls in the same order. Describe numbers the editable fields into the caller's list
    /// in that order. Clicks call the controls' protected On… handlers by reflection instead of
    /// going through window messages.
    /// </summary>
    static class UiText
    {
        public static Control Find(Control root, Func<Control, bool> match)
        {
            if (match(root))
            {
                return root;
            }
            foreach (Control c in root.Controls)
            {
                Control found = Find(c, match);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Shown, uncovered children in reading order: by rows (middles within 8 pixels), each left to right.</summary>
        private static IEnumerable<Control> Shown(Control parent)
        {
            List<Control> all = parent.Controls.Cast<Control>().Where(c => c.Visible).ToList();
            // A control wholly behind a sibling in front of it (earlier in Controls) is not seen.
            List<Control> shown = all.Where(c => !all.Take(all.IndexOf(c)).Any(front => front.Bounds.Contains(c.Bounds)))
                .OrderBy(c => c.Top + c.Height / 2).ToList();
            List<Control> ordered = new List<Control>();
            while (shown.Count > 0)
            {
                int middle = shown[0].Top + shown[0].Height / 2;
                List<Control> row = shown.Where(c => c.Top + c.Height / 2 - middle <= 8).OrderBy(c => c.Left).ToList();
                ordered.AddRange(row);
                shown.RemoveAll(row.Contains);
            }
            return ordered;
        }

        private static string OneLine(string text)
        {
            return (text ?? "").Replace("\r\n", "\n").Replace('\r', '\n').Trim().Replace("\n", " / ");
        }

        /// <summary>A line per shown text; editable fields are numbered (and collected) in the same order.</summary>
        public static string Describe(Control root, List<Control> fields)
        {
            List<string> lines = new List<string>();
            if (fields == null)
            {
                fields = new List<Control>();
            }
            string box = MessageBoxText(root);
            if (box != null)
            {
                lines.Add(OneLine(box));
            }
            Walk(root, lines, fields);
            return string.Join(Environment.NewLine, lines.Select(l => "  " + l));
        }

        /// <summary>What a window says, on one line.</summary>
        public static string Summary(Form f)
        {
            if (UiText.Find(f, x => x.GetType().Name == "SpellcheckControl") != null)
            {
                return "";
            }
            string s = string.Join(" | ", Describe(f, null).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()));
            return s.Length > 400 ? s.Substring(0, 400) + "..." : s;
        }

        /// <summary>Mono draws a message box's text itself; it is kept in a field of the form.</summary>
        private static string MessageBoxText(Control c)
        {
            if (c.GetType().Name != "MessageBoxForm")
            {
                return null;
            }
            FieldInfo f = c.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return f != null ? f.GetValue(c) as string : null;
        }

        private static void Walk(Control c, List<string> lines, List<Control> fields)
        {
            foreach (Control child in Shown(c))
            {
                string text = OneLine(child.Text);
                string off = child.Enabled ? "" : " (disabled)";
                if (child is TabControl)
                {
                    TabControl tabs = (TabControl)child;
                    lines.Add("tabs: " + string.Join(" | ", tabs.TabPages.Cast<TabPage>().Select(p =>
                        p == tabs.SelectedTab ? "[" + OneLine(p.Text) + "]" : p.Enabled ? OneLine(p.Text) : "(" + OneLine(p.Text) + ")")));
                    if (tabs.SelectedTab != null)
                    {
                        Walk(tabs.SelectedTab, lines, fields);
                    }
                }
                else if (child is TextBoxBase || child is ComboBox)
                {
                    bool readOnly = child is TextBoxBase && ((TextBoxBase)child).ReadOnly;
                    bool password = child is TextBox && (((TextBox)child).UseSystemPasswordChar || ((TextBox)child).PasswordChar != '\0');
                    if (readOnly)
                    {
                        if (text.Length > 0)
                        {
                            lines.Add(text);
                        }
                    }
                    else
                    {
                        fields.Add(child);
                        lines.Add("field " + fields.Count + ": \"" + (password ? new string('*', child.Text.Length) : text) + "\"" + off);
                    }
                }
                else if (child is RadioButton)
                {
                    lines.Add((((RadioButton)child).Checked ? "(o) " : "( ) ") + text + off);
                }
                else if (child is CheckBox)
                {
                    lines.Add((((CheckBox)child).Checked ? "[x] " : "[ ] ") + text + off);
                }
                else if (child is ButtonBase || child.GetType().Name.EndsWith("Button") && child.Controls.Count == 0)
                {
                    if (text.Length > 0)
                    {
                        lines.Add("button: " + text + off);
                    }
                }
                else if (child is LinkLabel)
                {
                    lines.Add("link: " + text + off);
                }
                else if (child is ListBox)
                {
                    ListBox list = (ListBox)child;
                    lines.Add("list (" + list.Items.Count + "):");
                    for (int i = 0; i < list.Items.Count; i++)
                    {
                        lines.Add((i == list.SelectedIndex ? "> " : "  ") + OneLine(list.GetItemText(list.Items[i])));
                    }
                }
                else if (child.Controls.Count == 0)
                {
                    if (text.Length > 0)
                    {
                        lines.Add(text + off);
                    }
                }
                else
                {
                    if (child is GroupBox && text.Length > 0)
                    {
                        lines.Add(text + ":");
                    }
                    Walk(child, lines, fields);
                }
            }
        }

        private static string Plain(string text)
        {
            return OneLine(text).Replace("&", "").Trim();
        }

        /// <summary>
        /// Clicks what shows this text (exact, else the first whose text starts with it): a button,
        /// option, link, tab, list entry or any other control.
        /// </summary>
        public static bool Click(Control root, string text)
        {
            List<KeyValuePair<string, Action>> targets = new List<KeyValuePair<string, Action>>();
            Collect(root, targets);
            string want = Plain(text);
            KeyValuePair<string, Action> hit = targets.FirstOrDefault(t => string.Equals(t.Key, want, StringComparison.OrdinalIgnoreCase));
            if (hit.Value == null)
            {
                hit = targets.FirstOrDefault(t => want.Length > 0 && t.Key.StartsWith(want, StringComparison.OrdinalIgnoreCase));
            }
            if (hit.Value == null)
            {
                return false;
            }
            Host.Say("(clicked \"" + hit.Key + "\")");
            hit.Value();
            return true;
        }

        private static void Collect(Control c, List<KeyValuePair<string, Action>> targets)
        {
            foreach (Control child in Shown(c))
            {
                if (!child.Enabled)
                {
                    continue;
                }
                Control target = child;
                if (child is TabControl)
                {
                    TabControl tabs = (TabControl)child;
                    foreach (TabPage page in tabs.TabPages)
                    {
                        TabPage p = page;
                        if (p.Enabled)
                        {
                            targets.Add(new KeyValuePair<string, Action>(Plain(p.Text), () => tabs.SelectedTab = p));
                        }
                    }
                    if (tabs.SelectedTab != null)
                    {
                        Collect(tabs.SelectedTab, targets);
                    }
                }
                else if (child is ListBox)
                {
                    ListBox list = (ListBox)child;
                    for (int i = 0; i < list.Items.Count; i++)
                    {
                        int index = i;
                        targets.Add(new KeyValuePair<string, Action>(Plain(list.GetItemText(list.Items[i])), () => list.SelectedIndex = index));
                    }
                }
                else if (child is LinkLabel)
                {
                    LinkLabel link = (LinkLabel)child;
                    targets.Add(new KeyValuePair<string, Action>(Plain(link.Text), () => Invoke(link, "OnLinkClicked",
                        new LinkLabelLinkClickedEventArgs(link.Links.Count > 0 ? link.Links[0] : new LinkLabel.Link()))));
                }
                else if (child is ButtonBase)
                {
                    targets.Add(new KeyValuePair<string, Action>(Plain(child.Text), () => Invoke(target, "OnClick", EventArgs.Empty)));
                }
                else if (!(child is TextBoxBase))
                {
                    if (child.Text.Length > 0)
                    {
                        targets.Add(new KeyValuePair<string, Action>(Plain(child.Text), () => MouseClick(target)));
                    }
                    Collect(child, targets);
                }
            }
        }

        /// <summary>A click on a control that is not a button: mouse down and up over it, then Click.</summary>
        private static void MouseClick(Control c)
        {
            // A real click in Windows Forms arrives as window messages and can move focus. This
            // only raises the handlers, so focus and mouse capture stay as they were.
            MouseEventArgs m = new MouseEventArgs(MouseButtons.Left, 1, c.Width / 2, c.Height / 2, 0);
            Invoke(c, "OnMouseDown", m);
            Invoke(c, "OnMouseUp", m);
            Invoke(c, "OnClick", EventArgs.Empty);
            Invoke(c, "OnMouseClick", m);
        }

        private static void Invoke(Control c, string method, EventArgs e)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null);
            try
            {
                m.Invoke(c, new object[] { e });
            }
            catch (TargetInvocationException x)
            {
                throw x.InnerException;
            }
        }
    }
}
