/*
 * Lists the comparison operators a filter can hold, and each one carries its text from
 * FilterConstants through the Operator attribute. That text is not unique. Similar, Substring,
 * Prefix and the case-insensitive string members all carry "~", so the attribute alone cannot tell
 * them apart. Alias members reuse the numeric value of an earlier member, so Greater equals More
 * and Contains equals Substring, and Enum.ToString on such a value may return either name.
 */
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    [PublicAPI]
    public enum ComparisonOperator
    {
        /// <summary>
        /// Equal is 0, and the members count up to NotContainsInList at 14; the aliases below point
        /// back at these numbers.
        /// </summary>
        [Operator(FilterConstants.EqualOperator)]
        Equal,

        [Operator(FilterConstants.NotEqualOperator)]
        NotEqual,

        [Operator(FilterConstants.SimilarOperator)]
        Similar,

        [Operator(FilterConstants.NotSimilarOperator)]
        NotSimilar,

        [Operator(FilterConstants.MoreOperator)]
        More,

        [Operator(FilterConstants.LessOperator)]
        Less,

        [Operator(FilterConstants.LessOrEqualOperator)]
        LessOrEqual,

        [Operator(FilterConstants.MoreOrEqualOperator)]
        MoreOrEqual,

        /// <summary>
        /// Substring and Prefix share "~" with Similar; the text form tells them apart only by
        /// the '*' wildcards around the value ("*a*", "a*"), from which parsing yields them.
        /// </summary>
        [Operator(FilterConstants.SimilarOperator)]
        Substring,

        [Operator(FilterConstants.SimilarOperator)]
        Prefix,

        [Operator(FilterConstants.NotSimilarOperator)]
        NotSubstring,

        [Operator(FilterConstants.NotSimilarOperator)]
        NotPrefix,

        /// <summary>
        /// "~~" begins with the "~" of Similar, so a parser has to try RegExp before Similar.
        /// </summary>
        [Operator(FilterConstants.RegExpOperator)]
        RegExp,

        [Operator(FilterConstants.ContainsInList)]
        ContainsInList,

        [Operator(FilterConstants.NotContainsInList)]
        NotContainsInList,

        /// <summary>
        /// Other names that callers use for the members above.
        /// </summary>
        [Operator(FilterConstants.EqualOperator)]
        Equals = Equal,

        [Operator(FilterConstants.MoreOperator)]
        Greater = More,

        [Operator(FilterConstants.MoreOrEqualOperator)]
        GreaterOrEqual = MoreOrEqual,

        [Operator(FilterConstants.SimilarOperator)]
        Contains = Substring,

        [Operator(FilterConstants.SimilarOperator)]
        StartsWith = Prefix,

        [Operator(FilterConstants.NotSimilarOperator)]
        NotContains = NotSubstring,

        [Operator(FilterConstants.NotSimilarOperator)]
        NotStartsWith = NotPrefix,

        [Operator(FilterConstants.ContainsInList)]
        ListContains = ContainsInList,

        [Operator(FilterConstants.NotContainsInList)]
        ListNotContains = NotContainsInList,

        /// <summary>
        /// These share the text of their case-sensitive counterparts, so parsing never yields them.
        /// </summary>
        [Operator(FilterConstants.EqualOperator)]
        EqualsNotNull,

        /// <summary>
        /// EqualsNotNull has no explicit value, so it follows the alias ListNotContains (14) and
        /// becomes 15, which makes this member 16. A member added after NotContainsInList would
        /// also become 15 and share its value with EqualsNotNull.
        /// </summary>
        [Operator(FilterConstants.EqualOperator)]
        EqualIgnoreCase,

        [Operator(FilterConstants.NotEqualOperator)]
        NotEqualIgnoreCase,

        [Operator(FilterConstants.SimilarOperator)]
        SubstringIgnoreCase,

        [Operator(FilterConstants.NotSimilarOperator)]
        NotSubstringIgnoreCase,

        [Operator(FilterConstants.SimilarOperator)]
        PrefixIgnoreCase,

        [Operator(FilterConstants.NotSimilarOperator)]
        NotPrefixIgnoreCase
    }
}
