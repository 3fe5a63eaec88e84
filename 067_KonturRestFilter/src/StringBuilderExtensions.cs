/*
 * Finds the first index of each requested character in a StringBuilder in one pass, returning -1
 * for characters not found.
 */
using System.Text;

namespace Kontur.Rest.Filter
{
    internal static class StringBuilderExtensions
    {
        public static int[] FirstCharsOccurrences(this StringBuilder stringBuilder, params char[] chars)
        {
            var result = new int[chars.Length];

            for (var i = 0; i < result.Length; i++)
            {
                result[i] = -1;
            }

            for (var i = 0; i < stringBuilder.Length; i++)
            {
                // ignoredCharCount counts the characters still unfound before this position, and
                // match counts those found at it; the scan stops once all are found. Example: x(y)
                // searched for ( and ) returns 1 and 3.
                var ignoredCharCount = 0;
                var match = 0;
                for (var j = 0; j < chars.Length; j++)
                {
                    var c = chars[j];
                    if (result[j] == -1)
                    {
                        if (stringBuilder[i] == c)
                        {
                            result[j] = i;
                            match++;
                        }

                        ignoredCharCount++;
                    }
                }


                if (ignoredCharCount == 0 || ignoredCharCount - match == 0)
                {
                    return result;
                }
            }

            return result;
        }
    }
}
