/*
 * Builds the parser for the operator between a field and its value. It starts from "=" and "!="
 * and adds each other group only when that group's restriction flag is absent. Every operator
 * parser is a static Sprache token that returns one ComparisonOperator. The groups are joined with
 * Or, which retries from the same position, so a failed "!=" still lets "!~" or "!@" match later.
 * The order in which groups are added keeps longer operators ahead of the shorter ones they begin
 * with.
 */
using Sprache;

namespace Kontur.Rest.Filter.ParsersFactories
{
    internal static class OperatorParsers
    {
        public static Parser<ComparisonOperator> CreateComparisonOperatorsParser(FilterRestrictions restrictions)
        {
            Parser<ComparisonOperator> operatorParsers = Equal.XOr(NotEqual);

            // Each test (restrictions & flag) != flag is true when that one-bit flag is not set;
            // with NoRestrictions (0), every group is added.
            if ((restrictions & FilterRestrictions.DenyRegExp) != FilterRestrictions.DenyRegExp)
            {
                // RegExp is added before Similar so that "~~" is read whole. If Similar came
                // first, it would succeed on the first "~" and leave the second one for the value.
                operatorParsers = operatorParsers.Or(RegExp);
            }

            if ((restrictions & FilterRestrictions.DenySimilar) != FilterRestrictions.DenySimilar)
            {
                operatorParsers = operatorParsers.Or(Similar).Or(NotSimilar);
            }

            if ((restrictions & FilterRestrictions.DenyMoreOrEqualLessOrEqual) != FilterRestrictions.DenyMoreOrEqualLessOrEqual)
            {
                // LessOrEqual and MoreOrEqual come before More and Less for the same reason. If
                // only DenyMoreOrEqualLessOrEqual is set, Less still matches the "<" of "<=" and
                // stops there.
                operatorParsers = operatorParsers.Or(LessOrEqual).Or(MoreOrEqual);
            }

            if ((restrictions & FilterRestrictions.DenyMoreLess) != FilterRestrictions.DenyMoreLess)
            {
                operatorParsers = operatorParsers.Or(More).Or(Less);
            }

            if ((restrictions & FilterRestrictions.DenyContainsInList) != FilterRestrictions.DenyContainsInList)
            {
                operatorParsers = operatorParsers.Or(ContainsInList).Or(NotContainsInList);
            }
            return operatorParsers;
        }

        /// <summary>
        /// Static fields are initialised when the class is first used, before the method runs, so
        /// declaring them below the method is fine. Token() skips whitespace around each operator.
        /// </summary>
        private static readonly Parser<ComparisonOperator> Equal = Parse.String(Kontur.Rest.Filter.FilterConstants.EqualOperator).Token().Return(ComparisonOperator.Equal);
        private static readonly Parser<ComparisonOperator> NotEqual = Parse.String(Kontur.Rest.Filter.FilterConstants.NotEqualOperator).Token().Return(ComparisonOperator.NotEqual);

        private static readonly Parser<ComparisonOperator> Similar = Parse.String(Kontur.Rest.Filter.FilterConstants.SimilarOperator).Token().Return(ComparisonOperator.Similar);
        private static readonly Parser<ComparisonOperator> NotSimilar = Parse.String(Kontur.Rest.Filter.FilterConstants.NotSimilarOperator).Token().Return(ComparisonOperator.NotSimilar);

        private static readonly Parser<ComparisonOperator> More = Parse.String(Kontur.Rest.Filter.FilterConstants.MoreOperator).Token().Return(ComparisonOperator.More);
        private static readonly Parser<ComparisonOperator> Less = Parse.String(Kontur.Rest.Filter.FilterConstants.LessOperator).Token().Return(ComparisonOperator.Less);

        private static readonly Parser<ComparisonOperator> LessOrEqual = Parse.String(Kontur.Rest.Filter.FilterConstants.LessOrEqualOperator).Token().Return(ComparisonOperator.LessOrEqual);
        private static readonly Parser<ComparisonOperator> MoreOrEqual = Parse.String(Kontur.Rest.Filter.FilterConstants.MoreOrEqualOperator).Token().Return(ComparisonOperator.MoreOrEqual);

        private static readonly Parser<ComparisonOperator> RegExp = Parse.String(Kontur.Rest.Filter.FilterConstants.RegExpOperator).Token().Return(ComparisonOperator.RegExp);

        private static readonly Parser<ComparisonOperator> ContainsInList = Parse.String(Kontur.Rest.Filter.FilterConstants.ContainsInList).Token().Return(ComparisonOperator.ContainsInList);

        private static readonly Parser<ComparisonOperator> NotContainsInList = Parse.String(Kontur.Rest.Filter.FilterConstants.NotContainsInList).Token().Return(ComparisonOperator.NotContainsInList);
    }
}
