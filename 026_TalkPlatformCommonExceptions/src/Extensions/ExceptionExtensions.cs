/*
 * Produces a fingerprint of an exception. Its ToString text, which includes type, message and
 * stack trace, is UTF-8 encoded, hashed with SHA-256 and Base64 encoded, so identical text always
 * gives an identical string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

using Talk.Platform.Common.Exceptions.Exceptions;

namespace Talk.Platform.Common.Exceptions.Extensions;

public static class ExceptionExtensions {
    public static string ToExceptionHash(this Exception exception) {
        var contentToBeHashed = exception.ToString();
        if (exception is TalkExceptionBase talkEx) {
            // The per-instance Id is swapped for a fixed placeholder so that two throws from the
            // same place with different ids still hash alike.
            contentToBeHashed = contentToBeHashed.Replace(talkEx.Id, "<exceptionId>");
        }

        return contentToBeHashed.ToHashString();
    }

    private static string ToHashString(this string str) {
        return Encoding.UTF8.GetBytes(str).ToHashString();
    }

    private static string ToHashString(this byte[] data) {
        // SHA-256 yields 32 bytes, so the Base64 result is always 44 characters long.
        return Convert.ToBase64String(data.ToHash());
    }

    private static byte[] ToHash(this byte[] data) {
        using var sha = SHA256.Create();
        return data.ToHash(sha);
    }

    private static byte[] ToHash(this byte[] data, HashAlgorithm hash) {
        return hash.ComputeHash(data);
    }
}
