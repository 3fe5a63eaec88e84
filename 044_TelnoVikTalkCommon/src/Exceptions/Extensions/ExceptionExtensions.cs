/*
 * Fingerprints an exception by taking its full ToString text, swapping a TalkExceptionBase's
 * random Id for a fixed placeholder, then UTF-8 encoding it, hashing it with SHA-256 and returning
 * the digest as Base64.
 */
using System.Security.Cryptography;
using System.Text;

namespace TelnoVik.Talk.Common.Exceptions.Extensions;

public static class ExceptionExtensions
{
    public static string ToExceptionHash(this Exception exception)
    {
        var exceptionString = exception.ToString();
        if (exception is TalkExceptionBase talkException)
        {
            // Without this masking, each instance's fresh GUID would make otherwise identical
            // exceptions hash differently.
            exceptionString = exceptionString.Replace(talkException.Id, "<exceptionId>");
        }
        return exceptionString.ToHashString();
    }

    private static string ToHashString(this string str)
    {
        return Encoding.UTF8.GetBytes(str).ToHashString();
    }

    private static string ToHashString(this byte[] data)
    {
        // The 32-byte SHA-256 digest becomes a 44-character Base64 string.
        return Convert.ToBase64String(data.ToHash());
    }

    private static byte[] ToHash(this byte[] data)
    {
        using var sha256 = SHA256.Create();
        return data.ToHash(sha256);
    }

    private static byte[] ToHash(this byte[] data, HashAlgorithm hash)
    {
        return hash.ComputeHash(data);
    }
}
