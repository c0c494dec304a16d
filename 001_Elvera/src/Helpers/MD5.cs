using System.Text;

namespace Elvera.Helpers
{
    /// <summary>
    /// MD5 of a string's UTF-8 bytes. Kept out of namespace Elvera, where it would hide
    /// System.Security.Cryptography.MD5 from XCore.
    /// </summary>
    public static class MD5
    {
        public static byte[] GetMd5String(string s)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return md5.ComputeHash(Encoding.UTF8.GetBytes(s));
            }
        }
    }
}
