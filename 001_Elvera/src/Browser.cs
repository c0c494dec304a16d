using System.Drawing;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;

namespace Elvera
{
    /// <summary>
    /// Shows a mistake description from the server as plain read-only text. The descriptions are
    /// HTML-ish: line-breaking tags become new lines, other tags are dropped and entities decoded.
    /// </summary>
    public class Browser : RichTextBox
    {
        private static readonly Regex _lineBreaks = new Regex(@"<\s*(br|/p|/div|/li|/h\d)\s*/?>", RegexOptions.IgnoreCase);
        private static readonly Regex _tags = new Regex("<[^>]*>");

        public Browser()
        {
            ReadOnly = true;
            BorderStyle = BorderStyle.None;
            BackColor = SystemColors.ControlLightLight;
            ScrollBars = RichTextBoxScrollBars.Vertical;
        }

        /// <summary>
        /// Null or empty clears the text.
        /// </summary>
        public void ShowText(string text)
        {
            Text = ToPlainText(text);
        }

        internal static string ToPlainText(string html)
        {
            if (string.IsNullOrEmpty(html))
                return "";
            string s = _lineBreaks.Replace(html.Replace("\r", "").Replace("\n", " "), "\n");
            return HttpUtility.HtmlDecode(_tags.Replace(s, "")).Trim();
        }
    }
}
