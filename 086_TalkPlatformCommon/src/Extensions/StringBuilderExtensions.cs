/*
 * Finds the first index at or after startIndex where value occurs in the builder, optionally
 * ignoring case, and returns -1 when there is no match.
 */
using System.Text;

namespace Talk.Platform.Common.Extensions;

public static class StringBuilderExtensions
{
    public static int IndexOf(this StringBuilder sb, string value, int startIndex, bool ignoreCase)
    {
        int valueLength = value.Length;
        // This is one past the last index where a match can start: for "Hello" and "ll", 5 - 2 + 1
        // = 4, so i runs from 0 to 3 and the match is found at 2.
        int searchLength = sb.Length - valueLength + 1;
        string search = ignoreCase ? value.ToLower() : value;
        Func<char, char, bool> equalityPredicate = ignoreCase
            ? (x, y) => char.ToLower(x) == y
            : (x, y) => x == y;

        for (var i = startIndex; i < searchLength; i++)
        {
            if (!equalityPredicate(sb[i], search[0]))
            {
                continue;
            }

            int j = 1;

            for (; j < valueLength && equalityPredicate(sb[i + j], search[j]); j++)
            {
            }

            if (j == valueLength)
            {
                return i;
            }
        }

        return -1;
    }
}
