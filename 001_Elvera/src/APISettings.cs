/*
 * Read-only addresses and limits for talking to the text-checking service. Nearly every URL is
 * built by putting a scheme in front of UrlBase, so changing that one value moves all of them
 * except the terms and support pages, which are written out in full. The scheme differs per
 * endpoint: some use https, others plain http. The numbers below are timeouts, a retry count and a
 * text length cap, with the timeouts written as seconds times 1000.
 */
namespace Elvera
{
    public static class APISettings
    {
        /// <summary>
        /// Static readonly fields are initialized in declaration order, so UrlBase must stay above
        /// every field that concatenates it; placed below them, those fields would be built while
        /// it is still null and would have no host.
        /// </summary>
        static public readonly string UrlBase = "ed.textcheck.example";
        static public readonly string UrlCheck = "https://" + UrlBase + "/api/check/2/check";
        static public readonly string UrlSignUp = "https://" + UrlBase + "/api/profile/signup";
        static public readonly string UrlSignUpTrial = "http://" + UrlBase + "/api/check/2/startTrial";
        static public readonly string UrlLogin = "https://" + UrlBase + "/api/check/2/login";
        static public readonly string UrlLogout = "http://" + UrlBase + "/api/check/2/logout";
        static public readonly string UrlSpellingIgnore = "http://" + UrlBase + "/api/check/2/ignore";
        static public readonly string UrlGrammarIgnore = "http://" + UrlBase + "/api/check/2/grammar_ignore";
        static public readonly string UrlGetMistakesFound = "http://" + UrlBase + "/api/check/2/getFoundMistakes";
        static public readonly string UrlSaveMistakesFound = "http://" + UrlBase + "/api/check/2/saveFoundMistakes";
        static public readonly string UrlTermsOfService = "http://www.textcheck.example/terms.php";
        static public readonly string UrlSupport = "http://support.textcheck.example/forums/159563-microsoft-office-add-in";
        /// <summary>
        /// UrlSubscribe and UrlProfile keep the literal &lt;email&gt; and &lt;hash&gt; markers, and
        /// nothing here fills them in.
        /// </summary>
        static public readonly string UrlSubscribe = "https://" + UrlBase + "/login/hash?email=<email>&passwordHash=<hash>";
        static public readonly string UrlProfile = "https://" + UrlBase + "/api/check/2/profile?pwd=<hash>&login=<email>";
        static public readonly string UrlCheckOnline = "http://" + UrlBase + "/integration/submit-text";
        static public readonly string UrlSendRegEmail = "https://" + UrlBase + "/api/check/2/send_registration_email";

        static public readonly int ServerTimeout = 100 * 1000; // 100 seconds
        static public readonly int ReconnectCount = 3;
        static public readonly int ReconnectTimeout = 3000;
        static public readonly int PlagiarismServerTimeout = 300 * 1000; // 5 minutes
        static public readonly int UpdateServerTimeout = 100 * 1000; // 100 seconds
        static public readonly int LoginTimeout = 100 * 1000; // 100 seconds
        static public readonly int MaxTextLengthToSend = 35000;
    }
}
