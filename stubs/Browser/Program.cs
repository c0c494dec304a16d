// Stands in for the desktop web browser: the host program registers it as the default browser
// (HKCR\HTTP\shell\open\command), where XCore.OpenUrl looks for it. It says which page it opens and,
// for a page of the check server stand-in (http://127.0.0.1), shows the page's text: head and tags
// stripped, the first 20 lines.
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace StandInBrowser
{
    static class Program
    {
        static int Main(string[] args)
        {
            string url = string.Join(" ", args);
            Console.WriteLine("[browser] opens " + url);
            if (!url.StartsWith("http://127.0.0.1"))
                return 0;
            try
            {
                string page;
                using (WebClient client = new WebClient())
                    page = client.DownloadString(url);
                page = Regex.Replace(page, @"<head>.*</head>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                page = Regex.Replace(page, @"<br\s*/?>|</(h\d|p|li|ul|div|tr)>", "\n", RegexOptions.IgnoreCase);
                page = WebUtility.HtmlDecode(Regex.Replace(page, "<[^>]*>", ""));
                foreach (string line in page.Split('\r', '\n').Select(l => l.Trim()).Where(l => l.Length > 0).Take(20))
                    Console.WriteLine("[browser]   " + line);
            }
            catch (WebException e)
            {
                Console.WriteLine("[browser] " + e.Message);
            }
            return 0;
        }
    }
}
