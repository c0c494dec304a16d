/*
 * Turns strings into Base64 ciphertext and back with TripleDES in CBC mode, using a key and IV cut
 * from fixed strings, so Encrypt and Decrypt round-trip only with each other. Each call builds a
 * fresh algorithm instance.
 */
using System.Security.Cryptography;
using System.Text;

namespace Elvera
{
    public static class EncryptorHelper
    {
        private static SymmetricAlgorithm GetEncryptionAlgorithm()
        {
            // A 16-byte key selects two-key TripleDES, and the IV takes its length from the 64-bit
            // block size, which gives 8 bytes.
            byte[] key = new byte[16];
            Encoding.UTF8.GetBytes("ENCRYPTION_KEY_PLACEHOLDER", 0, 16, key, 0);
            SymmetricAlgorithm algorithm = TripleDES.Create();
            byte[] vector = new byte[algorithm.BlockSize / 8];
            Encoding.UTF8.GetBytes("ENCRYPTION_IV_PLACEHOLDER", 0, algorithm.BlockSize / 8, vector, 0);
            algorithm.Key = key;
            algorithm.IV = vector;
            algorithm.Mode = CipherMode.CBC;
            algorithm.Padding = PaddingMode.Zeros;
            return algorithm;
        }

        public static string Decrypt(string s)
        {
            var algorithm = GetEncryptionAlgorithm().CreateDecryptor();
            var source = System.Convert.FromBase64String(s);
            byte[] result = algorithm.TransformFinalBlock(source, 0, source.Length);
            return Encoding.Unicode.GetString(result);
        }

        public static string Encrypt(string s)
        {
            var algorithm = GetEncryptionAlgorithm().CreateEncryptor();
            // Text is encoded as UTF-16 at two bytes per character, and Zeros padding fills the
            // last block: "abc" becomes 6 bytes padded to 8, and Decrypt hands those padding bytes
            // back inside the decoded text.
            var source = Encoding.Unicode.GetBytes(s);
            byte[] result = algorithm.TransformFinalBlock(source, 0, source.Length);
            return System.Convert.ToBase64String(result);
        }
    }
}
