using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    [PublicAPI]
    public enum ComparisonOperator
    {
        /// <summary>
        /// Each value maps to the text token used when writing a filter back to a string.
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
        /// Substring and Prefix share "~" with Similar, so the text form alone cannot tell them
        /// apart. Parsing yields only Similar.
        /// </summary>
        [Operator(FilterConstants.SimilarOperator)]
        Substring,

        [Operator(FilterConstants.SimilarOperator)]
        Prefix,

        /// <summary>
        /// These share "!~" with NotSimilar in the same way.
        /// </summary>
        [Operator(FilterConstants.NotSimilarOperator)]
        NotSubstring,

        [Operator(FilterConstants.NotSimilarOperator)]
        NotPrefix,

        [Operator(FilterConstants.RegExpOperator)]
        RegExp,

        [Operator(FilterConstants.ContainsInList)]
        ContainsInList,

        [Operator(FilterConstants.NotContainsInList)]
        NotContainsInList
    }
}
