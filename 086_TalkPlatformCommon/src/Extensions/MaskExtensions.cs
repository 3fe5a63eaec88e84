/*
 * Masks e-mail addresses and logins with a fixed run of asterisks; null or empty input comes back
 * unchanged.
 */
using System.Text.RegularExpressions;

namespace Talk.Platform.Common.Extensions;

public static class MaskExtensions
{
    private static readonly Regex Email = new(
        "(?<=.).+(?=.@)",
        RegexOptions.Compiled);

    private static readonly string EmailMask = new('*', 8);

    public static string? MaskEmail(this string? email)
    {
        if (!string.IsNullOrEmpty(email))
        {
            return Email.Replace(email, _ => EmailMask);
        }

        return email;
    }

    public static string? MaskLogin(this string? login)
    {
        if (string.IsNullOrEmpty(login))
        {
            return login;
        }

        if (login.Length <= 1)
        {
            // Every non-empty result is 12 characters long; here that is one character and 11
            // asterisks.
            return login.Substring(0, 1) + new string('*', 11);
        }

        var start = login[..2];
        var mask = new string('*', 8);
        var end = login[^2..];

        return start + mask + end;
    }
}
