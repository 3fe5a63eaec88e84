/*
 * Models and parses an HTTP Content-Range value: an inclusive byte range From..To plus an optional
 * total Length. TryParse strips any unit prefix, checks the shape with a regex, splits it into
 * three tokens and validates them before calling the constructor.
 */
using System;
using System.Text.RegularExpressions;

namespace Drive2.Client
{
    public class ContentRange
    {
        /// <summary>
        /// The pattern is not anchored, so it only checks that a range or an asterisk appears
        /// somewhere; the token count below does the stricter check.
        /// </summary>
        private static readonly Regex Regex = new Regex(@"(\d+-\d+)/\d+|\*", RegexOptions.Compiled);

        public override string ToString()
        {
            return $"{nameof(From)}: {From}, {nameof(To)}: {To}, {nameof(Length)}: {Length}";
        }

        /// <summary>
        /// Both bounds are inclusive, so ContentRange(0, 99, 200) covers 100 bytes of a 200-byte
        /// body.
        /// </summary>
        public ContentRange(long @from, long to, long? length = null)
        {
            if (@from < 0)
                throw new ArgumentException("From cannot be less then zero", nameof(@from));
            if (to < 0)
                throw new ArgumentException("To cannot be less then zero", nameof(to));
            if (@from > to)
                throw new ArgumentException("To cannot be less then from", nameof(to));
            // With a null length the lifted comparison is false, so an unknown total passes this
            // check.
            if (to >= length)
                throw new ArgumentException("Length cannot be less or equals to to", nameof(length));

            From = @from;
            To = to;
            Length = length;
        }

        public long From { get; }
        public long To { get; }
        public long? Length { get; }

        public static bool TryParse(string contentRangeHeaderString, out ContentRange contentRange)
        {
            if (string.IsNullOrEmpty(contentRangeHeaderString))
            {
                contentRange = null;
                return false;
            }

            // The prefix ends at the first space; the space stays in the string, and long.TryParse
            // ignores it by default. "bytes 0-99/200" becomes " 0-99/200".
            var prefixLength = GetPrefixLength(contentRangeHeaderString);
            if (prefixLength != 0)
                contentRangeHeaderString = contentRangeHeaderString.Substring(GetPrefixLength(contentRangeHeaderString));

            contentRange = null;
            if (string.IsNullOrEmpty(contentRangeHeaderString))
                return false;

            if (!Regex.IsMatch(contentRangeHeaderString))
                return false;

            var tokens = contentRangeHeaderString.Split(new[] { '-', '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (tokens.Length != 3)
                return false;

            if (!long.TryParse(tokens[0], out var rangeStart) ||
                !long.TryParse(tokens[1], out var rangeEnd) ||
                !ParseTotalLength(tokens[2], out var length))
                return false;

            if (rangeStart > rangeEnd || rangeEnd >= length || rangeStart < 0 || length < 0)
                return false;

            contentRange = new ContentRange(rangeStart, rangeEnd, length);
            return true;
        }

        private static bool ParseTotalLength(string value, out long? result)
        {
            result = 0L;
            // An asterisk means the total length is unknown and is reported as null.
            if (value == "*")
            {
                result = null;
                return true;
            }

            if (!long.TryParse(value, out var length))
                return false;

            result = length;
            return true;
        }

        private static int GetPrefixLength(string contentRangeHeaderString)
        {
            var indexOfSpace = contentRangeHeaderString.IndexOf(" ", StringComparison.Ordinal);
            return indexOfSpace == -1 ? 0 : indexOfSpace;
        }
    }
}
