/*
 * Holds the add-in's process-wide state and its traffic with the remote service: credentials, a
 * shared cookie session, trial status and the version used for update checks. Login hands
 * FormProxyLogin a callback that runs the one-time update check and then either closes or opens
 * FormLogin. TryLogin, TryRegister, RequestElvera and SaveTotalMistakesFound all post URL-encoded
 * forms through RequestServer. RequestServer serializes calls with a lock, shares one cookie
 * container, turns the JSON reply into a LoginResult and updates the trial mode. The password hash
 * is kept in memory after a successful login and can be stored Rijndael-encrypted in the settings.
 * Other helpers open links, gather system details and install the WinForms synchronization
 * context.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Web;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Globalization;
using System.Collections;
using Microsoft.Win32;

using Newtonsoft.Json;

using Elvera.UI;
using Elvera.Properties;

namespace Elvera
{
    /// <summary>
    /// Static, so every caller in the process shares its state; the only lock in it guards
    /// RequestServer.
    /// </summary>
    public static class XCore
    {
        /// <summary>
        /// Compared with the version text fetched by CheckForUpdates, and an update is offered only
        /// when the server's version is strictly greater; CurrentVersion, GetSystemInfo and
        /// SendSupportEmail also report it.
        /// </summary>
        static Version _currentVersion = new Version(2, 23);
        /// <summary>
        /// Stays -1 until SaveMainThreadId runs, and while it does InMainThread answers true on
        /// every thread.
        /// </summary>
        static int MainThreadId = -1;
        public static string _officeVersion = "";
        /// <summary>
        /// Quoted and passed as the first argument to the updater when CheckForUpdates finds a
        /// newer version; _docToOpen follows it as a second quoted argument when it is not empty.
        /// </summary>
        public static string _startAfterUpdate = null;
        public static string _docToOpen = null;

        /// <summary>
        /// Set before the request is made, so a process checks at most once even if the first check
        /// fails.
        /// </summary>
        static bool _updatesChecked = false;
        /// <summary>
        /// Hash of the current password, filled by a successful TryLogin or TryRegister. It is sent
        /// with RequestElvera and plagiarism requests and substituted into the profile and
        /// subscribe links, and SavedPasswordHash returns it before looking at the settings.
        /// </summary>
        static string _md5Password = "";
        /// <summary>
        /// Login of the current session; unlike Settings.Default.Login it stays at its initial
        /// value until a login or registration succeeds in this process.
        /// </summary>
        static string _login = "";
        /// <summary>
        /// Held for the whole of each RequestServer call, so requests through it run one at a time
        /// and their cookie handling and trial-mode updates do not interleave.
        /// </summary>
        static object _requestServerLock = new object();
        /// <summary>
        /// One cookie jar shared by RequestServer and CheckPlagiarismAsync, so a cookie set by one
        /// reply is sent with later requests.
        /// </summary>
        static System.Net.CookieContainer _cookies = new System.Net.CookieContainer();

        /// <summary>
        /// RequestServer rewrites it from parsed replies: NotTrial on a plain success, Free or
        /// FreeWasPremium when the server's error code maps to those users.
        /// </summary>
        static TrialMode _trialMode = TrialMode.NotTrial;

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern Boolean SetForegroundWindow(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "BringWindowToTop")]
        private static extern Boolean BringWindowToTop(IntPtr hWnd);


        /// <summary>
        /// Created once by SetSynchronizationContext unless a value is assigned first through
        /// WinFormsSyncContext.
        /// </summary>
        static WindowsFormsSynchronizationContext _winFormsSyncContext = null;

        

        public static Version CurrentVersion { get { return _currentVersion; } }

        public static bool InMainThread()
        {
            if (MainThreadId < 0)
                return true;

            return Thread.CurrentThread.ManagedThreadId == MainThreadId;
        }

        /// <summary>
        /// Switches only the calling thread to en-US for formatting and UI resources, and failures
        /// are ignored; the request methods call it right before reading a WebException message.
        /// </summary>
        public static void SetEnglishCulture()
        {
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            }
            catch
            { }
        }

        /// <summary>
        /// Reads the Bitness value under the Office 14.0 Outlook key in HKLM. A missing key gives
        /// false, and a missing value makes ToString throw, which the catch also turns into false;
        /// any value other than "x64" counts as 32-bit.
        /// </summary>
        static bool IsOffice64bit()
        {
            bool is64 = false;
            try
            {
                Microsoft.Win32.RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\14.0\Outlook", false);
                if (rk != null)
                {
                    if (rk.GetValue("Bitness").ToString() == "x64")
                        is64 = true;
                    rk.Close();
                }
            }
            catch
            { }

            return is64;
        }

        public static string GetAssemblyFolderPath()
        {
            // CodeBase is a file URI, so it goes through Uri.LocalPath to become a path, and the
            // folder of that file is returned; for example, C:\Addins\Elvera\Elvera.dll gives
            // C:\Addins\Elvera.
            FileInfo fi = new FileInfo(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            return fi.Directory.FullName;
        }

        /// <summary>
        /// Returns true only when a newer version was found and the download-and-run step reports
        /// success, and the Login callbacks then close instead of showing the login form. Any
        /// failure returns false, including a reply that is not a valid version string such as
        /// "2.x".
        /// </summary>
        static bool CheckForUpdates()
        {
            if (_updatesChecked)
                return false;

            _updatesChecked = true;
            try
            {
                XLogger.LogMessage("CheckForUpdates");
                Version updatesVersion = null;
                int timeout = Settings.Default.UpdateServerTimeout;
                // HttpWebRequest timeouts are in milliseconds, so the configured value is raised
                // to at least 30 seconds.
                if (timeout < 30000)
                    timeout = 30000;
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Settings.Default.UrlUpdates + "Version.txt");
                req.ContentType = "application/x-www-form-urlencoded";
                req.Method = "GET";
                req.Timeout = timeout;
                XProxy.Proxy.Apply(req);

                WebResponse resp = req.GetResponse();

                if (resp != null)
                {
                    StreamReader sr = new StreamReader(resp.GetResponseStream());
                    // The reply is trimmed first so a trailing newline does not make the Version
                    // parse of text such as "2.24" throw.
                    updatesVersion = new Version(sr.ReadToEnd().Trim());
                    resp.Close();
                    sr.Close();
                }

                if (updatesVersion != null && updatesVersion > _currentVersion)
                {
                    // Builds the updater arguments with each value in double quotes so paths with
                    // spaces stay one argument; for example, C:\app\start.exe and D:\a.docx give
                    // "C:\app\start.exe" "D:\a.docx".
                    StringBuilder args = new StringBuilder();
                    args.Append('"'); args.Append(_startAfterUpdate); args.Append('"');
                    if (!string.IsNullOrEmpty(_docToOpen))
                    {
                        args.Append(' ');
                        args.Append('"'); args.Append(_docToOpen); args.Append('"');
                    }
                    // The updater is expected next to the add-in assembly.
                    FileInfo fiRunOnExit = new FileInfo(GetAssemblyFolderPath() + "\\UpdateElvera.exe");
                    return FormDownloadUpdate.DownloadAndRunUpdate(fiRunOnExit, args.ToString());
                }
            }
            catch
            { }

            return false;
        }

        

        /// <summary>
        /// Returns the Base64 of the 16-byte MD5 digest of the UTF-8 text, always 24 characters
        /// ending in "==". TryRegister stores this form, while TryLogin sends whatever hash it is
        /// given.
        /// </summary>
        public static string GetMd5(string s)
        {
            MD5 md5 = MD5.Create();

            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(s));

            return Convert.ToBase64String(hash);

        }

        /// <summary>
        /// Builds the cipher that SavedPasswordHash uses in both directions, so encryption and
        /// decryption get the same key and IV on every call. The key is the first 32 UTF-8 bytes of
        /// a fixed string (256 bits), and the IV is derived by Rfc2898DeriveBytes from a fixed
        /// password and salt.
        /// </summary>
        static RijndaelManaged CreateRM()
        {
            byte[] key = new byte[32];
            byte[] raw = Encoding.UTF8.GetBytes("ENCRYPTION_KEY_PLACEHOLDER_0123456789");

            for (int i = 0; i < key.Length; i++)
                key[i] = raw[i];

            RijndaelManaged rm = new RijndaelManaged();

            Rfc2898DeriveBytes derivedKey = new Rfc2898DeriveBytes("IV_PASSWORD_PLACEHOLDER", Encoding.UTF8.GetBytes("SALT_PLACEHOLDER"));
            rm.Key = key;
            // BlockSize is in bits; with RijndaelManaged's default 128-bit block this takes 16
            // bytes for the IV.
            rm.IV = derivedKey.GetBytes(rm.BlockSize / 8);

            return rm;
        }

        /// <summary>
        /// The settings keep the hash as UTF-16 bytes encrypted with CreateRM and then
        /// Base64-encoded, and the getter reverses those steps.
        /// </summary>
        public static string SavedPasswordHash
        {
            get
            {
                // A hash from this session wins over the stored one, even if the two differ.
                if (!string.IsNullOrEmpty(_md5Password))
                    return _md5Password;

                string s = Settings.Default.PasswordHash;
                if (!string.IsNullOrEmpty(s))
                {
                    try
                    {
                        RijndaelManaged rm = CreateRM();

                        ICryptoTransform decryptor = rm.CreateDecryptor();

                        byte[] data = Convert.FromBase64String(s);
                        return Encoding.Unicode.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
                    }
                    catch
                    { }
                }

                // Reached when nothing is stored or decryption fails, for example on corrupt
                // Base64 or on data written with another key.
                return null;
            }

            set
            {
                // A null or empty value clears the stored hash; neither branch touches the
                // in-memory _md5Password.
                if (string.IsNullOrEmpty(value))
                {
                    Settings.Default.PasswordHash = "";
                }
                else
                {
                    RijndaelManaged rm = CreateRM();

                    ICryptoTransform encryptor = rm.CreateEncryptor();

                    Byte[] data = Encoding.Unicode.GetBytes(value);
                    Settings.Default.PasswordHash = Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
                }
                // Saved in both branches so the change reaches disk immediately.
                Settings.Default.Save();
            }
        }

        public static void ShowProfileForm()
        {
            FormOpenProfile.ShowForm();
        }

        /// <summary>
        /// Without a saved login the user first chooses between logging in and registering.
        /// Register opens the registration form and ends here, and any choice other than Login
        /// returns without calling runOnClose. With a saved login that choice is skipped. In both
        /// paths the callback runs CheckForUpdates, then calls runOnClose if an update took over or
        /// opens FormLogin, with true as the first argument only on the path without a saved login.
        /// </summary>
        public static void Login(MethodInvoker runOnSuccessfulLogin, MethodInvoker runOnClose)
        {
            if (string.IsNullOrEmpty(Settings.Default.Login))
            {
                //show email login/register form
                LoginOrRegisterResult lorRes = FormLoginOrRegister.ShowForm();
                if (lorRes == LoginOrRegisterResult.Register)
                {
                    FormRegister.ShowForm();
                    return;
                }
                else
                    if (lorRes == LoginOrRegisterResult.Login)
                    {
                        /* show proxy form
                         * continue without proxy settings
                         *    check for updates
                         *        install updates (if need) and exit
                         *        show login/pwd form
                         * click <OK>
                         *    save proxy settings
                         *    check for updates
                         *        install updates (if need) and exit
                         *        show login/pwd form
                         */
                        FormProxyLogin.Login(false,
                            delegate()
                            {
                                // True here means the updater was started, so the login form is
                                // not shown.
                                if (CheckForUpdates())
                                {
                                    if (runOnClose != null)
                                        runOnClose();
                                }
                                else
                                    FormLogin.Login(true, runOnSuccessfulLogin, runOnClose);
                            },
                            runOnClose);

                        return;
                    }

                return;
            }
            else //saved login
            {
                    /* show proxy form
                     * continue without proxy settings
                     *    check for updates
                     *        install updates (if need) and exit
                     *        show login/pwd form
                     * click <OK>
                     *    save proxy settings
                     *    check for updates
                     *        install updates (if need) and exit
                     *        show login/pwd form
                     */
               
                FormProxyLogin.Login(false, 
                    delegate()
                    {
                        if (CheckForUpdates())
                        {
                            if (runOnClose != null)
                                runOnClose();
                        }
                        else
                            FormLogin.Login(false, runOnSuccessfulLogin, runOnClose);
                    }, 
                    runOnClose);
            }
        }

        /// <summary>
        /// Posts the login and the password hash, not the plain password, to UrlCheck. On Ok the
        /// pair becomes the session credentials and a changed login is persisted, but the hash is
        /// not saved here. Exceptions that RequestServer rethrows are not caught.
        /// </summary>
        public static LoginResult TryLogin(string login, string passwordHash, out string errorMessage)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("login=");
            sb.Append(System.Web.HttpUtility.UrlEncode(login));
            sb.Append("&pwd=");
            sb.Append(System.Web.HttpUtility.UrlEncode(passwordHash));

            int timeout = Settings.Default.LoginTimeout;
            // Raised to at least 30000 ms, as in CheckForUpdates.
            if (timeout < 30000)
                timeout = 30000;

            JsonReader jreader;
            LoginResult lr = RequestServer(Settings.Default.UrlCheck, sb.ToString(), timeout, out jreader, out errorMessage);
            if (lr == LoginResult.Ok)
            {
                _login = login;
                _md5Password = passwordHash;

                if (login != Settings.Default.Login)
                {
                    Settings.Default.Login = login;
                    Settings.Default.Save();
                }
            }
            return lr;
        }

        /// <summary>
        /// Posts the plain password to the sign-up URL with ServerTimeout. On Ok the MD5 of the
        /// password becomes the session hash and is stored encrypted through SavedPasswordHash, a
        /// new login is saved, and the subscribe page opens. Any exception returns
        /// UnknownErrorDuringRegistrationProcess.
        /// </summary>
        public static LoginResult TryRegister(string login, string name, string password, out string errorMessage)
        {
            errorMessage = null;

            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("email=");
                sb.Append(System.Web.HttpUtility.UrlEncode(login));
                sb.Append("&name=");
                sb.Append(System.Web.HttpUtility.UrlEncode(name));
                sb.Append("&password=");
                sb.Append(System.Web.HttpUtility.UrlEncode(password));
                sb.Append("&activationRedirectUrl=/&origin=office");

                JsonReader jreader;
                LoginResult lr = RequestServer(Settings.Default.UrlSignUp, sb.ToString(), Settings.Default.ServerTimeout, out jreader, out errorMessage);
                if (lr == LoginResult.Ok)
                {
                    _login = login;
                    _md5Password = GetMd5(password);
                    SavedPasswordHash = _md5Password;

                    if (login != Settings.Default.Login)
                    {
                        Settings.Default.Login = login;
                        Settings.Default.Save();
                    }
                    OpenSubscribeUrl();
                }

                return lr;
            }
            catch
            { return LoginResult.UnknownErrorDuringRegistrationProcess; }
        }

        /// <summary>
        /// Replaces the &lt;email&gt; and &lt;hash&gt; tokens of the configured template with the
        /// URL-encoded session values before opening it.
        /// </summary>
        public static void OpenSubscribeUrl()
        {
            string url = Settings.Default.UrlSubscribe;
            url = url.Replace("<email>", System.Web.HttpUtility.UrlEncode(_login));
            url = url.Replace("<hash>", System.Web.HttpUtility.UrlEncode(_md5Password));
            OpenUrl(url);
        }

        /// <summary>
        /// Same token substitution as OpenSubscribeUrl, applied to the profile template.
        /// </summary>
        public static void OpenProfileUrl()
        {
            string url = Settings.Default.UrlProfile;
            url = url.Replace("<email>", System.Web.HttpUtility.UrlEncode(_login));
            url = url.Replace("<hash>", System.Web.HttpUtility.UrlEncode(_md5Password));
            OpenUrl(url);
        }
        /// <summary>
        /// Posts the text to UrlCheckOnline and treats a non-empty reply as a URL to open. Returns
        /// null after success, an empty reply included. A WebException returns the error text,
        /// prefixed with the HTTP status name when a response exists, for example "NotFound: " and
        /// the message for a 404. Other exception types propagate.
        /// </summary>
        public static string SendTextToCheckOnline(string text)
        {
            string answer = "";
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("text=");
                sb.Append(System.Web.HttpUtility.UrlEncode(text));

                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Settings.Default.UrlCheckOnline);
                req.ContentType = "application/x-www-form-urlencoded";
                req.Method = "POST";
                req.Timeout = Settings.Default.ServerTimeout;
                XProxy.Proxy.Apply(req);

                byte[] data = Encoding.UTF8.GetBytes(sb.ToString());
                req.ContentLength = data.Length;
                using (Stream write = req.GetRequestStream())
                {
                    write.Write(data, 0, data.Length);
                }

                WebResponse resp = req.GetResponse();

                if (resp != null)
                {
                    StreamReader sr = new StreamReader(resp.GetResponseStream());
                    answer = sr.ReadToEnd().Trim();
                    resp.Close();
                }
            }
            catch (WebException exc)
            {
                SetEnglishCulture();
                string errorMessage = exc.Message;
                try
                {
                    // Timeouts and name-resolution failures carry no response, so the cast yields
                    // null and reading StatusCode throws, which leaves the plain message.
                    string code = ((HttpWebResponse)exc.Response).StatusCode.ToString();
                    if (!string.IsNullOrEmpty(code))
                        errorMessage = code + ": " + errorMessage;
                }
                catch
                { }

                return errorMessage;
            }

            if (!string.IsNullOrEmpty(answer))
            {
                OpenUrl(answer);
            }

            return null;
        }

        /// <summary>
        /// Tries to start the program registered for HTTP with the URL as its argument and bring
        /// its window forward. If reading the registry or starting that program fails, the shell
        /// opens the URL instead, and a message box appears only when that fails too.
        /// </summary>
        public static void OpenUrl(string url)
        {
            Process process = null;

            try
            {
                try
                {
                    //open default browser and navigate it
                    RegistryKey rk = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command");
                    // Quotes are removed and the command is cut right after the first ".exe" to
                    // drop its arguments; for example, "C:\Browser\browser.exe" -url "%1" becomes
                    // C:\Browser\browser.exe.
                    string cmd = rk.GetValue(null).ToString().Replace("\"", "");
                    rk.Close();
                    if (!cmd.EndsWith(".exe"))
                        cmd = cmd.Substring(0, cmd.IndexOf(".exe") + 4);

                    process = new Process();
                    process.StartInfo.FileName = cmd;
                    process.StartInfo.Arguments = url;
                    process.Start();
                    
                    //get application window
                    try
                    {
                        if (process != null)
                        {
                            // Errors while raising the window are swallowed, so a browser that
                            // started does not trigger the shell fallback.
                            SetForegroundWindow(process.MainWindowHandle);
                            BringWindowToTop(process.MainWindowHandle);
                        }
                    }
                    catch
                    { }

                }
                catch
                {
                    // Lets the shell choose the handler for the URL.
                    process = Process.Start(url);
                }
            }
            catch
            {
                MessageBox.Show("Can't open link.");
            }
        }


        /// <summary>
        /// Convenience overload that drops the error message.
        /// </summary>
        public static LoginResult RequestElvera(string text, string genre, string options, int timeoutSec, out JsonReader jsonReader)
        {
            string s;
            return RequestElvera(text, genre, options, timeoutSec, out jsonReader, out s);
        }

        /// <summary>
        /// Sends the session credentials plus text and genre, each skipped when null or empty, to
        /// UrlCheck. options is appended verbatim, so it must already be URL-encoded and start with
        /// '&amp;' to form its own fields; for example, "&amp;a=1" after genre x gives
        /// ...&amp;genre=x&amp;a=1.
        /// </summary>
        public static LoginResult RequestElvera(string text, string genre, string options, int timeoutSec, out JsonReader jsonReader, out string errorMessage)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("login=");
            sb.Append(System.Web.HttpUtility.UrlEncode(_login));
            sb.Append("&pwd=");
            sb.Append(System.Web.HttpUtility.UrlEncode(_md5Password));
            if (!string.IsNullOrEmpty(text))
            {
                sb.Append("&text=");
                sb.Append(System.Web.HttpUtility.UrlEncode(text));
            }
            if (!string.IsNullOrEmpty(genre))
            {
                sb.Append("&genre=");
                sb.Append(System.Web.HttpUtility.UrlEncode(genre));
            }
            sb.Append(options);

            return RequestServer(Settings.Default.UrlCheck, sb.ToString(), timeoutSec, out jsonReader, out errorMessage);
        }

        public static TrialMode TrialMode { get { return _trialMode; } set { _trialMode = value; } }

        // Sent after the version number: the bitness of the Office the add-in runs in.
        public static string TypeOfVersion { get { return IsOffice64bit() ? "-x64" : "-x86"; } }

        /// <summary>
        /// Reports four counters, one for each pair of source (Word, Elvera) and mistake type
        /// (grammar, spelling), as source+type=count pairs joined by '&amp;'. The server's result
        /// is ignored, and any exception, including the one RequestServer rethrows, is only logged.
        /// </summary>
        public static void SaveTotalMistakesFound()
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (string source in new[] { XMistakeStatisticsCounter.SourceWord, XMistakeStatisticsCounter.SourceElvera })
                    foreach (string type in new[] { XMistakeStatisticsCounter.TypeGrammar, XMistakeStatisticsCounter.TypeSpelling })
                    {
                        // Puts '&' before every pair except the first.
                        if (sb.Length > 0)
                            sb.Append('&');
                        sb.Append(source + type);
                        sb.Append('=');
                        sb.Append(XMistakeStatisticsCounter.MistakesFoundTotal(source, type));
                    }

                JsonReader jreader;
                string errorMessage;
                RequestServer(APISettings.UrlSaveMistakesFound, sb.ToString(), Settings.Default.ServerTimeout, out jreader, out errorMessage);
            }
            catch (Exception e)
            {
                XLogger.LogMessage("SaveTotalMistakesFound: " + e.Message);
            }
        }

        /// <summary>
        /// Posts the text to the plagiarism check on a background thread; onAnswer gets the
        /// server's answer, or null when the request fails.
        /// </summary>
        public static void CheckPlagiarismAsync(string text, Action<string> onAnswer)
        {
            // The body is built on the calling thread, so the credentials current at call time are
            // sent even if they change before the worker runs.
            StringBuilder sb = new StringBuilder();
            sb.Append("login=");
            sb.Append(System.Web.HttpUtility.UrlEncode(_login));
            sb.Append("&pwd=");
            sb.Append(System.Web.HttpUtility.UrlEncode(_md5Password));
            sb.Append("&text=");
            sb.Append(System.Web.HttpUtility.UrlEncode(text));
            string options = sb.ToString();

            // Runs on a thread-pool thread without taking _requestServerLock, though it shares
            // _cookies. onAnswer is called on that worker thread, not the UI thread, so UI work
            // inside it needs marshalling, for example through WinFormsSyncContext.
            ThreadPool.QueueUserWorkItem(delegate
            {
                string answer = null;
                try
                {
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Settings.Default.UrlPlagiarism);
                    req.ContentType = "application/x-www-form-urlencoded";
                    req.Method = "POST";
                    // Uses its own timeout setting instead of the ServerTimeout used by the other
                    // requests.
                    req.Timeout = APISettings.PlagiarismServerTimeout;
                    req.CookieContainer = _cookies;
                    XProxy.Proxy.Apply(req);

                    byte[] data = Encoding.UTF8.GetBytes(options);
                    req.ContentLength = data.Length;
                    using (Stream write = req.GetRequestStream())
                    {
                        write.Write(data, 0, data.Length);
                    }

                    using (WebResponse resp = req.GetResponse())
                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        answer = sr.ReadToEnd().Trim();
                    }
                }
                catch (Exception e)
                {
                    XLogger.LogMessage("CheckPlagiarism: " + e.Message);
                    answer = null;
                }

                try
                {
                    // Exceptions from the callback are shown here, because an unhandled exception
                    // on a pool thread would end the process.
                    onAnswer(answer);
                }
                catch (Exception e)
                {
                    XErrorManager.Instance.ShowError(e);
                }
            });
        }

        /// <summary>
        /// Posts the form body under _requestServerLock and classifies the reply. Transport
        /// failures return NoInternet with errorMessage set, and any other exception, such as a
        /// JSON read error, is rethrown wrapped. jsonReader is set only for an empty object or an
        /// "alerts" reply, so results from an error code, Ok included, leave it null.
        /// </summary>
        internal static LoginResult RequestServer(string uri, string options, int timeoutSec, out JsonReader jsonReader, out string errorMessage)
        {
            errorMessage = null;
            lock (_requestServerLock)
            {
                jsonReader = null;
                try
                {
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
                    req.ContentType = "application/x-www-form-urlencoded";
                    req.Method = "POST";
                    // HttpWebRequest.Timeout counts milliseconds, and timeoutSec is assigned to it
                    // unchanged.
                    req.Timeout = timeoutSec;
                    req.CookieContainer = _cookies;

                    string answer = "";

                    try
                    {
                        XProxy.Proxy.Apply(req);

                        byte[] data = Encoding.UTF8.GetBytes(options);
                        req.ContentLength = data.Length;
                        using (Stream write = req.GetRequestStream())
                        {
                            write.Write(data, 0, data.Length);
                        }

                        // A non-success HTTP status surfaces here as a WebException.
                        WebResponse resp = req.GetResponse();

                        if (resp != null)
                        {
                            StreamReader sr = new StreamReader(resp.GetResponseStream());
                            answer = sr.ReadToEnd().Trim();
                            resp.Close();
                        }
                    }
                    catch (WebException exc)
                    {
                        SetEnglishCulture();
                        errorMessage = exc.Message;
                        try
                        {
                            string code = ((HttpWebResponse)exc.Response).StatusCode.ToString();
                            if (!string.IsNullOrEmpty(code))
                                errorMessage = code + ": " + errorMessage;
                        }
                        catch
                        { }
                        // Every transport failure, HTTP errors included, is reported as
                        // NoInternet.
                        return LoginResult.NoInternet;
                    }
                    catch (Exception e)
                    {
                        errorMessage = e.Message;
                        return LoginResult.NoInternet;
                    }

                    try
                    {
                        // Runs after every reply so cookies stored under a domain with a leading
                        // dot can also be found without it; failures here do not change the
                        // result.
                        BugFix_CookieDomain(_cookies);
                    }
                    catch
                    { }

                    // {} gives Ok with the reader after the closing brace, and an object whose
                    // first property is "alerts" in any case gives Ok with the reader on that
                    // name. {"error": n} maps n through XLoginResults. Anything else gives
                    // UnknowAnswer, including an empty reply, a top-level array or a non-integer
                    // error value.
                    JsonReader jr = new JsonTextReader(new StringReader(answer));
                    if (jr.Read() && jr.TokenType == JsonToken.StartObject)
                    {
                        if (jr.Read())
                        {
                            if (jr.TokenType == JsonToken.EndObject)
                            {
                                jr.Read();
                                jsonReader = jr;
                                _trialMode = TrialMode.NotTrial;
                                return LoginResult.Ok;
                            }
                            else
                            {
                                string name = "";
                                if (jr.TokenType == JsonToken.PropertyName)
                                    name = jr.Value.ToString().ToLower();

                                if (name == "alerts")
                                {
                                    jsonReader = jr;
                                    _trialMode = TrialMode.NotTrial;
                                    return LoginResult.Ok;
                                }
                                else
                                    if (name == "error")//error
                                    {
                                        if (jr.Read() && jr.TokenType == JsonToken.Integer)
                                        {
                                            LoginResult lr = XLoginResults.Instance.GetLoginResult((long)jr.Value);

                                            // Free and formerly premium accounts still count as
                                            // logged in, and only the trial mode records the
                                            // difference: a code mapping to UserFree returns Ok
                                            // with TrialMode.Free. Other codes return their mapped
                                            // result and leave the trial mode unchanged.
                                            if (lr == LoginResult.UserFree)
                                            {
                                                _trialMode = TrialMode.Free;
                                                lr = LoginResult.Ok;
                                            }
                                            else
                                                if (lr == LoginResult.UserFreeWasPremium)
                                                {
                                                    _trialMode = TrialMode.FreeWasPremium;
                                                    lr = LoginResult.Ok;
                                                }

                                            return lr;
                                        }
                                    }
                            }

                        }
                    }

                    return LoginResult.UnknowAnswer;
                }
                catch (Exception e)
                {
                    throw new Exception("Error requesting Elvera server", e);
                }
            }
        }

        /// <summary>
        /// Reads CookieContainer's private m_domainTable field through reflection and stores each
        /// entry whose key starts with '.' under the key without the dot as well, so ".example.com"
        /// also becomes "example.com". Keys are copied first because the table is written during
        /// the loop. If the field is absent the reflection call throws, and the caller ignores it.
        /// </summary>
        private static void BugFix_CookieDomain(CookieContainer cookieContainer)
        {
            Hashtable table = (Hashtable)cookieContainer.GetType().InvokeMember("m_domainTable", BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.Instance, null, cookieContainer, new object[] { });
            ArrayList keys = new ArrayList(table.Keys);
            foreach (string key in keys)
            {
                if (key[0] == '.')
                {
                    string newKey = key.Remove(0, 1);
                    table[newKey] = table[key];
                }
            }
        }


        /// <summary>
        /// The calling thread becomes the main thread for InMainThread, and a later call replaces
        /// the earlier one.
        /// </summary>
        public static void SaveMainThreadId()
        {
            MainThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Builds a multi-line report: "AddIn version: 2.23", then "Office version: " with
        /// _officeVersion and " x64" when IsOffice64bit, then the Windows and .NET versions. Each
        /// section has its own catch, so a failure only drops the rest of that section.
        /// </summary>
        public static string GetSystemInfo()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("AddIn version: ");
            sb.AppendLine(_currentVersion.ToString());

            sb.Append("Office version: ");

            sb.Append(_officeVersion);
            try
            {
                if (IsOffice64bit())
                    sb.AppendLine(" x64");
                else
                    sb.AppendLine();
                sb.Append("Windows version: ");
            }
            catch
            { }
            try
            {
                sb.AppendLine(Environment.OSVersion.VersionString);
                sb.Append(".NET version: ");
                sb.AppendLine(Environment.Version.ToString());
            }
            catch
            {
            }

            

            return sb.ToString();
        }

        /// <summary>
        /// Persists any pending setting changes.
        /// </summary>
        public static void ShutDown()
        {
            Settings.Default.Save();
        }

        public static WindowsFormsSynchronizationContext WinFormsSyncContext
        {
            get { return _winFormsSyncContext; }
            set { _winFormsSyncContext = value; }
        }

        /// <summary>
        /// Installs a WinForms context on the calling thread only while none is stored; later calls
        /// change nothing, whichever thread makes them.
        /// </summary>
        public static void SetSynchronizationContext()
        {
            if (_winFormsSyncContext == null)
            {
                _winFormsSyncContext = new WindowsFormsSynchronizationContext();
                SynchronizationContext.SetSynchronizationContext(_winFormsSyncContext);
            }
        }

        /// <summary>
        /// Opens a mailto link through the shell, so the default mail program starts with the
        /// support address, a subject naming the version, and the message as body.
        /// </summary>
        public static void SendSupportEmail(string msg)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("mailto:");
            sb.Append(Settings.Default.SupportEmail);
            sb.Append("?Subject=Error in Elvera ");
            sb.Append(CurrentVersion.ToString());
            sb.Append("&body=");
            // Mail programs read "+" literally, so spaces go as %20 (a "+" of the text is %2b).
            sb.Append(System.Web.HttpUtility.UrlEncode(msg).Replace("+", "%20"));

            System.Diagnostics.Process.Start(sb.ToString());
        }

        /// <summary>
        /// Makes FillUserNameIfEmpty do its registry work at most once per process, whatever the
        /// outcome.
        /// </summary>
        static bool _userNameChecked = false;

        /// <summary>
        /// Fills Office's UserName and UserInitials in HKCU from the Windows user name when
        /// UserName is missing or blank, and returns true only when it wrote them. An empty name,
        /// or one containing a fixed marker text (compared in lower case), becomes "User" with
        /// initials "U.".
        /// </summary>
        public static bool FillUserNameIfEmpty()
        {
            try
            {
                if (!_userNameChecked)
                {
                    _userNameChecked = true;

                    RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\Common\UserInfo", true);
                    if (rk != null)
                    {
                        object o = rk.GetValue("UserName");
                        if (o == null || o.ToString().Trim() == "")
                        {
                            string name = null;
                            try { name = Environment.UserName; } catch { }

                            if (string.IsNullOrEmpty(name) || name.ToLower().Contains("---omitted---"))
                                name = "User";

                            if (name.Contains("\\"))
                                name = name.Split('\\')[1];

                            rk.SetValue("UserName", name);
                            rk.SetValue("UserInitials", name.Substring(0, 1) + ".");
                            rk.Close();

                            return true;
                        }
                        else
                            rk.Close();
                    }
                }
            }
            catch
            { }

            return false;
        }

    }
}
