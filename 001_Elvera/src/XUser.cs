/*
 * Holds the signed-in user's state in static fields and talks to the account server. TryLogin and
 * TryRegister build URL-encoded form bodies, send them through XCore.RequestServer, and on a
 * completed result store the login and password hash in memory and, for some results, in
 * UserSettings. SavedPasswordHash reads and writes the encrypted hash in UserSettings, preferring
 * the in-memory value. The subscribe and profile links fill their placeholders from the same
 * in-memory fields, so they carry credentials once a login or registration has completed.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Management;
using Newtonsoft.Json;
using Elvera.Helpers;

namespace Elvera
{
    public static class XUser
    {
        /// <summary>
        /// In-memory hash for the current session. Filled by TryLogin or TryRegister and read first
        /// by SavedPasswordHash.
        /// </summary>
        private static string _md5Password = "";
        private static string _login = "";
        /// <summary>
        /// Lazily filled by the Key property and then reused for every request.
        /// </summary>
        private static string _key = null;
        private static string _deviceName = null;

        /// <summary>
        /// Marker for a failed machine-name lookup. DeviceName treats it like null, so the lookup
        /// is retried on the next read.
        /// </summary>
        private const string UnknownDevice = "UnknownDevice";
        private static readonly string EmailRegExp = "^" + "[^@]+" +
                                                     "@" +
                                                     "[a-zA-Z0-9]([a-zA-Z0-9-]{0,61}[a-zA-Z0-9])?(\\.[a-zA-Z0-9]([a-zA-Z0-9-]{0,61}[a-zA-Z0-9])?)*\\.[a-zA-Z]{2,6}" +
                                                     "$";

        private const string localPart = "[^@]+";

        private const string letter = "[a-zA-Z]";

        private const string letDig = "[a-zA-Z0-9]";

        private const string letDigHyp = "[a-zA-Z0-9-]";

        private const string rfcLabel = "[a-zA-Z0-9]([a-zA-Z0-9-]{0,61}[a-zA-Z0-9])?";

        private const string domain =
            "[a-zA-Z0-9]([a-zA-Z0-9-]{0,61}[a-zA-Z0-9])?(\\.[a-zA-Z0-9]([a-zA-Z0-9-]{0,61}[a-zA-Z0-9])?)*\\.[a-zA-Z]{2,6}";

        public static string Md5Password
        {
            get { return XUser._md5Password; }
            set { XUser._md5Password = value; }
        }
        public static string Login
        {
            get { return XUser._login; }
            set { XUser._login = value; }
        }
        public static string Key
        {
            // Computed on first read and cached. If the helper returns null, the ?? runs it again
            // on the next read.
            get { return XUser._key ?? (XUser._key = Elvera.Helpers.HardwareHelper.GetHardwareIDString()); }
        }
        public static string DeviceName
        {
            get
            {
                // Re-reads the machine name when the last attempt failed, so a transient failure
                // is not kept for the whole session.
                if(XUser._deviceName == null || XUser._deviceName == UnknownDevice)
                {
                    try
                    {
                        XUser._deviceName = System.Environment.MachineName;
                    }
                    catch
                    {
                        XUser._deviceName = UnknownDevice;
                    }
                }

                return XUser._deviceName;
            }
        }
        public static long TimeLeftDailyLimitReset { get; set; }
        public static long TrialExpiration { get; set; }

        /// <summary>
        /// Six results count as a completed login, including KeyUsed, LimitsOver and
        /// OptionalUpdate. Every other value, errors included, returns false.
        /// </summary>
        public static bool IsLoginCompleted(LoginResult lr)
        {
            switch(lr)
            {
                case LoginResult.Ok:
                case LoginResult.KeyUsed:
                case LoginResult.LimitsOver:
                case LoginResult.OptionalUpdate:
                case LoginResult.UserFreeWasPremium:
                case LoginResult.UserFree:
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Returns the MD5 bytes as Base64 text, which is the form sent to the server as the
        /// password hash.
        /// </summary>
        public static string GetMd5(string s)
        {
            byte[] bytes = MD5.GetMd5String(s);
            string md5 = Convert.ToBase64String(bytes);

            return md5;
        }
        public static void SaveLoginAndPassword(string login, string pwdHash)
        {
            XUser.SavedPasswordHash = pwdHash;

            // Writes the login only when it differs, which avoids an unneeded settings update.
            if(login != UserSettings.Instance.Login)
                UserSettings.Instance.Login = login;
        }
        public static string SavedPasswordHash
        {
            get
            {
                // A hash from the current session wins over the stored one.
                if(!String.IsNullOrEmpty(XUser._md5Password))
                    return XUser._md5Password;

                var pwd = UserSettings.Instance.PasswordHash;

                if(!String.IsNullOrEmpty(pwd))
                {
                    try
                    {
                        // The stored value is normally encrypted.
                        return EncryptorHelper.Decrypt(pwd);
                    }
                    catch
                    {
                        // If decryption fails, the stored text is taken as an unencrypted hash,
                        // saved back encrypted and returned. If re-encryption also fails, the
                        // getter falls through to null.
                        try
                        {
                            var decrypted = pwd;

                            UserSettings.Instance.PasswordHash = EncryptorHelper.Encrypt(decrypted);

                            return decrypted;
                        }
                        catch { }
                    }
                }

                return null;
            }
            set
            {
                // A null or empty value clears the stored hash instead of encrypting it.
                if(String.IsNullOrEmpty(value))
                {
                    UserSettings.Instance.PasswordHash = "";
                }
                else
                {
                    try
                    {
                        UserSettings.Instance.PasswordHash = EncryptorHelper.Encrypt(value);
                    }
                    catch(Exception ex)
                    {
                        // On encryption failure the error is shown and the previously stored hash
                        // stays as it was.
                        XErrorManager.Instance.ShowError(ex);
                    }
                }
            }
        }

        public static bool IsEmailValid(string email)
        {
            // Null or empty input is rejected before the regex runs. The match ignores case.
            return !String.IsNullOrEmpty(email) && Regex.Match(email, XUser.EmailRegExp, RegexOptions.IgnoreCase).Success;
        }
        public static void OpenSubscribeUrl()
        {
            var url = APISettings.UrlSubscribe;

            // The placeholders are replaced with URL-encoded values. With no completed login, both
            // fields are still empty strings.
            url = url.Replace("<email>", HttpUtility.UrlEncode(XUser._login));
            url = url.Replace("<hash>", HttpUtility.UrlEncode(XUser._md5Password));

            XCore.OpenUrl(url);
        }
        public static void OpenProfileUrl(LoginResult loginResult)
        {
            string url = APISettings.UrlProfile;

            url = url.Replace("<email>", HttpUtility.UrlEncode(XUser._login));
            url = url.Replace("<hash>", HttpUtility.UrlEncode(XUser._md5Password));

            XCore.OpenUrl(url);
        }
        /// <summary>
        /// Uses the profile URL with both placeholders blanked, so no credentials are sent.
        /// </summary>
        public static void OpenPasswordRecovery()
        {
            string url = APISettings.UrlProfile;

            url = url.Replace("<email>", string.Empty);
            url = url.Replace("<hash>", string.Empty);

            XCore.OpenUrl(url);
        }
        public static LoginResult TryLogin(string login, string passwordHash, out string errorMessage)
        {
            JsonReader response;
            StringBuilder sb = new StringBuilder();

            sb.Append("login=");
            sb.Append(HttpUtility.UrlEncode(login));
            sb.Append("&pwd=");
            sb.Append(HttpUtility.UrlEncode(passwordHash));
            sb.Append("&key=");
            sb.Append(HttpUtility.UrlEncode(XUser.Key));
            sb.Append("&deviceName=");
            sb.Append(HttpUtility.UrlEncode(XUser.DeviceName));
            sb.Append("&version=");
            // The version is the current version followed by its type, joined with no separator.
            sb.Append(string.Concat(XCore.CurrentVersion, XCore.TypeOfVersion));

            var result = XCore.RequestServer(APISettings.UrlLogin, sb.ToString(), APISettings.LoginTimeout, out response, out errorMessage);

            // Session fields are set for any completed result, but the credentials are persisted
            // only for Ok, UserFree and UserFreeWasPremium. KeyUsed, LimitsOver and OptionalUpdate
            // keep them in memory only.
            if(XUser.IsLoginCompleted(result))
            {
                XUser._login = login;
                XUser._md5Password = passwordHash;

                if(result == LoginResult.Ok || result == LoginResult.UserFree || result == LoginResult.UserFreeWasPremium)
                    XUser.SaveLoginAndPassword(login, XUser._md5Password);
            }

            return result;
        }
        /// <summary>
        /// Sends the login and hash to the registration-email endpoint. The raw server result is
        /// returned without touching any user state.
        /// </summary>
        public static LoginResult SendRegistrationEmail(string login, string passwordHash, out string errorMessage)
        {
            JsonReader response;
            StringBuilder sb = new StringBuilder();

            sb.Append("login=");
            sb.Append(HttpUtility.UrlEncode(login));
            sb.Append("&pwd=");
            sb.Append(HttpUtility.UrlEncode(passwordHash));

            var result = XCore.RequestServer(APISettings.UrlSendRegEmail, sb.ToString(), APISettings.LoginTimeout, out response, out errorMessage);

            return result;
        }
        /// <summary>
        /// Unlike TryLogin, this takes the plain password. It is sent as-is, and only its MD5 hash
        /// is stored afterwards.
        /// </summary>
        public static LoginResult TryRegister(string login, string name, string password, out string errorMessage)
        {
            errorMessage = null;

            try
            {
                StringBuilder sb = new StringBuilder();

                // Name
                sb.Append("name=");
                sb.Append(HttpUtility.UrlEncode(name));
                // Key
                sb.Append("&key=");
                sb.Append(HttpUtility.UrlEncode(XUser.Key));
                // DeviceName
                sb.Append("&deviceName=");
                sb.Append(HttpUtility.UrlEncode(XUser.DeviceName));
                // Email
                sb.Append("&email=");
                sb.Append(HttpUtility.UrlEncode(login));
                // Password
                sb.Append("&password=");
                sb.Append(HttpUtility.UrlEncode(password));

                // activationRedirectUrl
                // origin
                // signupVersion
                JsonReader response;
                var url = APISettings.UrlSignUp;
                // Fixed sign-up fields, followed by the same version string that TryLogin sends.
                sb.Append("&activationRedirectUrl=/&origin=office&signupVersion=");
                sb.Append(string.Concat(XCore.CurrentVersion, XCore.TypeOfVersion));
                var result = XCore.RequestServer(url, sb.ToString(), APISettings.ServerTimeout, out response, out errorMessage);
                if(XUser.IsLoginCompleted(result))
                {
                    XUser.Login = login;
                    // Stored as the Base64 MD5 of the password, so it matches what TryLogin
                    // expects as passwordHash.
                    XUser.Md5Password = XUser.GetMd5(password);
                    // Only an Ok result persists the credentials. Other completed results keep
                    // them for this session only.
                    if(result == LoginResult.Ok)
                        XUser.SaveLoginAndPassword(login, XUser.Md5Password);
                    // Runs after the session fields are set, so the subscribe link carries the new
                    // login and hash.
                    XUser.OpenSubscribeUrl();
                }

                return result;
            }
            catch
            {
                // Any exception while building or sending the request becomes this result, and
                // errorMessage then stays null unless RequestServer had already set it.
                return LoginResult.UnknownErrorDuringRegistrationProcess;
            }
        }
        public static void CloseSession()
        {
            // Saves the mistake totals before the logout request is sent.
            XCore.SaveTotalMistakesFound();

            string errorMessage = "";
            JsonReader response;

            // The server result and error message are not checked, so a failed logout is silent.
            XCore.RequestServer(APISettings.UrlLogout, "", APISettings.LoginTimeout, out response, out errorMessage);
        }
    }
}
