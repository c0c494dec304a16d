// Stand-in for the check service the add-in talks to (the addresses of Elvera's Settings:
// UrlCheck, UrlSignUp, UrlCheckOnline, UrlPlagiarism, UrlUpdates, UrlSubscribe, UrlProfile).
// It serves the same paths on http://127.0.0.1:<port>/ and answers what XCore, XSentence,
// XPlagiarisms, XProxy and FormDownloadUpdate send and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;

namespace CheckServer
{
    public class Server
    {
        readonly string _dataDir;
        readonly Plagiarism _plagiarism;
        readonly Dictionary<string, string> _onlineTexts = new Dictionary<string, string>();
        HttpListener _listener;

        public Accounts Accounts { get; }
        public int Port { get; private set; }
        public string BaseUrl => "http://127.0.0.1:" + Port + "/";

        /// <summary>dataDir holds accounts.txt, sources/*.txt and updates/ (default: the data folder beside the program).</summary>
        public Server(string dataDir = null)
        {
            _dataDir = Path.GetFullPath(dataDir ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            Directory.CreateDirectory(_dataDir);
            Accounts = new Accounts(Path.Combine(_dataDir, "accounts.txt"));
            _plagiarism = new Plagiarism(Path.Combine(_dataDir, "sources"));
        }

        /// <summary>Listens on 127.0.0.1:port; port 0 picks a free one (read it from Port).</summary>
        public void Start(int port = 0)
        {
            Checker.Load();
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            _listener = new HttpListener();
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "CheckServer" }.Start();
        }

        public void Stop()
        {
            _listener?.Close();
            _listener = null;
        }

        void Listen()
        {
            HttpListener listener = _listener;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            HttpListenerRequest req = context.Request;
            int status = 200;
            string type = "application/json", body;
            byte[] file = null;
            try
            {
                var form = HttpUtility.ParseQueryString(req.HttpMethod == "POST"
                    ? new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd() : "");
                var query = HttpUtility.ParseQueryString(req.Url.Query);
                string path = req.Url.AbsolutePath;
                Console.WriteLine(req.HttpMethod + " " + path);

                if (path == "/api/check/2/check")
                    body = CheckOrLogin(form["login"], form["pwd"], form["text"]);
                else if (path == "/api/profile/signup")
                    body = Json(Error(Accounts.SignUp(form["email"], form["name"], form["password"])));
                else if (path == "/api/check/2/plagiarism")
                    body = CheckPlagiarism(form["login"], form["pwd"], form["text"] ?? "");
                else if (path == "/integration/submit-text")
                {
                    string id = Guid.NewGuid().ToString("N").Substring(0, 12);
                    lock (_onlineTexts)
                        _onlineTexts[id] = form["text"] ?? "";
                    type = "text/plain";
                    body = BaseUrl + "online/" + id;
                }
                else if (path.StartsWith("/online/"))
                {
                    string text;
                    lock (_onlineTexts)
                        _onlineTexts.TryGetValue(path.Substring("/online/".Length), out text);
                    type = "text/html";
                    body = text == null ? Page("Not found", "No text with this address.") : OnlinePage(text);
                    status = text == null ? 404 : 200;
                }
                else if (path == "/login/hash")
                {
                    type = "text/html";
                    body = AccountPage("Subscription", query["email"], query["passwordHash"],
                        "Paying is not part of this stand-in: the account stays on the free plan.");
                }
                else if (path == "/api/check/2/profile")
                {
                    type = "text/html";
                    body = AccountPage("Profile", query["login"], query["pwd"], null);
                }
                else if (path.StartsWith("/updates/") && File.Exists(Path.Combine(_dataDir, "updates", Path.GetFileName(path))))
                {
                    file = File.ReadAllBytes(Path.Combine(_dataDir, "updates", Path.GetFileName(path)));
                    type = path.EndsWith(".zip") ? "application/zip" : "text/plain";
                    body = null;
                }
                else
                {
                    status = 404;
                    type = "text/plain";
                    body = "Not found";
                }
            }
            catch (Exception ex)
            {
                status = 500;
                type = "text/plain";
                body = ex.ToString();
            }
            try
            {
                byte[] data = file ?? Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = type + (file == null ? "; charset=utf-8" : "");
                context.Response.ContentLength64 = data.Length;
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Answer failed: " + ex.Message);
            }
        }

        /// <summary>UrlCheck: a login without text, a check with it; unpaid accounts get error UserFree, paid ones {} or {"alerts":[...]}.</summary>
        string CheckOrLogin(string login, string pwd, string text)
        {
            int verified = Accounts.Verify(login, pwd);
            if (verified != Accounts.Ok)
                return Json(Error(verified));
            if (!Accounts.IsPaid(login))
                return Json(Error(Accounts.UserFree));
            if (text == null)
                return Json(Error(Accounts.Ok));
            return Json(new { alerts = Checker.Check(text) });
        }

        string CheckPlagiarism(string login, string pwd, string text)
        {
            if (Accounts.Verify(login, pwd) != Accounts.Ok)
                return Json(new { error = "NotLoggedIn" });
            if (!Accounts.IsPaid(login))
                return Json(new { limitsreset = (long)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds });
            return Json(_plagiarism.Find(text));
        }

        static object Error(int code)
        {
            return code == Accounts.Ok ? (object)new { } : new { error = code };
        }

        static string Json(object o)
        {
            return JsonConvert.SerializeObject(o);
        }

        string AccountPage(string title, string email, string hash, string note)
        {
            if (Accounts.Verify(email, hash) != Accounts.Ok)
                return Page(title, "Unknown account or wrong password.");
            return Page(title, "Account: " + H(Accounts.NameOf(email)) + " &lt;" + H(email) + "&gt;<br>Plan: "
                + (Accounts.IsPaid(email) ? "paid" : "free") + (note == null ? "" : "<br>" + H(note)));
        }

        /// <summary>The text sent by SendTextToCheckOnline with its mistakes marked, and a list of them.</summary>
        static string OnlinePage(string text)
        {
            List<Mistake> mistakes = Checker.Check(text).OrderBy(m => m.Start).ToList();
            var marked = new StringBuilder();
            var list = new StringBuilder();
            int pos = 0;
            foreach (Mistake m in mistakes)
            {
                list.Append("<li>" + H(text.Substring(m.Start, m.End - m.Start)) + ": " + H(m.Caption)
                    + (m.Replacements.Length > 0 ? " (" + H(string.Join(", ", m.Replacements)) + ")" : "") + "</li>");
                if (m.Start < pos)
                    continue;
                marked.Append(H(text.Substring(pos, m.Start - pos)));
                marked.Append("<mark title=\"" + H(m.Caption) + "\">" + H(text.Substring(m.Start, m.End - m.Start)) + "</mark>");
                pos = m.End;
            }
            marked.Append(H(text.Substring(pos)));
            return Page("Check online", "<p style=\"white-space:pre-wrap\">" + marked + "</p><p>" + mistakes.Count
                + " mistake(s):</p><ul>" + list + "</ul>");
        }

        static string Page(string title, string content)
        {
            return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + H(title) + "</title></head><body><h1>"
                + H(title) + "</h1>" + content + "</body></html>";
        }

        static string H(string s)
        {
            return HttpUtility.HtmlEncode(s ?? "");
        }
    }
}
