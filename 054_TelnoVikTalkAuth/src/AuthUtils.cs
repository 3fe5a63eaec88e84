/*
 * Derives a stable identifier from a secret by hashing its UTF-8 bytes with SHA-256 and writing
 * the 32-byte digest as 64 uppercase hexadecimal characters.
 */
using System.Security.Cryptography;
using System.Text;

namespace TelnoVik.Talk.Auth
{
    public static class AuthUtils
    {
        public static string GenerateAnonymousId(string anonymousSecret)
        {
            using (var hashAlgorithm = SHA256.Create())
            {
                var hash = hashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(anonymousSecret));

                var sb = new StringBuilder();
                foreach (var hashByte in hash)
                    sb.Append(hashByte.ToString("X2"));

                return sb.ToString();
            }
        }
    }
}
