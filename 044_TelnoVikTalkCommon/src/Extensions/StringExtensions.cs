/*
 * Lowercases the first character invariantly; null or empty input is returned as is.
 */
namespace TelnoVik.Talk.Common.Extensions;

public static class StringExtensions
{
    public static string FirstCharToLower(this string value)
    {
        if (string.IsNullOrEmpty(value))
            return value;
        return char.ToLowerInvariant(value[0]) + value[1..];
    }
}
