/*
 * Holds the text of each filter operator and of the wildcard. Several operators share a prefix:
 * "~" with "~~", "<" and ">" with "<=" and ">=", and "!" with "!=", "!~" and "!@". A parser
 * therefore has to try the longer text first or backtrack.
 */
namespace Kontur.Rest.Filter
{
    internal static class FilterConstants
    {
        public const string EqualOperator = "=";
        public const string NotEqualOperator = "!=";

        public const string SimilarOperator = "~";
        public const string NotSimilarOperator = "!~";

        public const string MoreOperator = ">";
        public const string LessOperator = "<";

        public const string LessOrEqualOperator = "<=";
        public const string MoreOrEqualOperator = ">=";

        public const string WildCard = "*";

        public const string RegExpOperator = "~~";

        public const string ContainsInList = "@";

        public const string NotContainsInList = "!@";
    }
}
