/*
 * Matches one path-mask segment against one document path segment. "*" matches any segment;
 * otherwise the comparison is exact and case-sensitive.
 */
using System;

namespace Drive2.ServiceModel
{
    public static class StringExtensions
    {
        internal static bool Covers(this string maskSegment, string documentPathSegment)
        {
            // A null maskSegment is not rejected and simply fails to match a non-null document
            // segment.
            if (documentPathSegment == null) throw new ArgumentNullException(nameof(documentPathSegment));

            if (IsJoker(maskSegment)) return true;

            return maskSegment == documentPathSegment;
        }

        private static bool IsJoker(this string segment)
        {
            return segment == "*";
        }
    }
}
