/*
 * Builds the whole filter grammar from three alternatives: comparisons defined by a subclass,
 * parenthesised And/Or groups, and parenthesised exist/absent checks. FilterRestrictions decides
 * which operators are allowed. The alternatives refer back to each other through Parse.Ref, so
 * groups can nest to any depth, and the final parser must consume the whole input. Subclasses
 * supply only the comparison syntax through CreateComparisonFilter, which receives the
 * ComparisonFilterFactory.Create delegate and the operator parser.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Kontur.Rest.Filter.Extensions;
using Sprache;

namespace Kontur.Rest.Filter.ParsersFactories
{
    internal abstract class ParserFactory
    {
        /// <summary>
        /// Many() accepts zero characters, so this parser on its own also succeeds with an empty
        /// name. Token() trims whitespace around the name.
        /// </summary>
        protected static readonly Parser<string> FieldName =
            Parse.LetterOrDigit
                .Or(Parse.Chars('/',
                    '-',
                    '_',
                    '.',
                    '{',
                    '}',
                    ':'))
                .Many()
                .Text()
                .Token();

        /// <summary>
        /// The keywords come from the enum member names and match in any case, so "and", "AND" and
        /// "And" all parse.
        /// </summary>
        private static readonly Parser<LogicalOperator> And =
            Parse.IgnoreCase(LogicalOperator.And.ToString()).Token().Return(LogicalOperator.And);

        private static readonly Parser<LogicalOperator> Or =
            Parse.IgnoreCase(LogicalOperator.Or.ToString()).Token().Return(LogicalOperator.Or);

        private static readonly Parser<PresenceCondition> Exist =
            Parse.IgnoreCase(PresenceCondition.Exist.ToString()).Token().Return(PresenceCondition.Exist);

        private static readonly Parser<PresenceCondition> Absent =
            Parse.IgnoreCase(PresenceCondition.Absent.ToString()).Token().Return(PresenceCondition.Absent);

        public Parser<IFilter> CreateParser(ComparisonFilterFactory comparisonFilterFactory, FilterRestrictions restrictions)
        {
            var modelFactory = new Func<string, string, ComparisonOperator, ComparisonFilter>(comparisonFilterFactory.Create);

            Parser<ComparisonOperator> operatorParsers = OperatorParsers.CreateComparisonOperatorsParser(restrictions);
            // When DenyOr is set, only "and" is accepted between group members.
            Parser<LogicalOperator> logicalOperatorParser = (restrictions & FilterRestrictions.DenyOr) == FilterRestrictions.DenyOr ? And : And.XOr(Or);

            Parser<IFilter> comparisonFilterParser = CreateComparisonFilter(modelFactory, operatorParsers);

            Parser<IFilter> filter = comparisonFilterParser;

            Parser<IFilter> logicalFilterParser =
                Parse.Ref(() => filter)
                    .SepByOne(logicalOperatorParser)
                    .Select(
                        filtersAndLogicalOperators =>
                        {
                            var logicalOperators = filtersAndLogicalOperators.Item2.ToList();
                            var filters = filtersAndLogicalOperators.Item1.ToList();

                            // A lone filter in parentheses, such as (a=1), still becomes an And
                            // group of one.
                            if (filters.Count == 1 && logicalOperators.Count == 0)
                            {
                                return new LogicalFilter(LogicalOperator.And, filters);
                            }

                            LogicalOperator firstOperator = logicalOperators.First();

                            // Mixed separators, as in (a=1 and b=2 or c=3), throw a
                            // FormatException out of the parser instead of producing a parse
                            // failure.
                            if (logicalOperators.Any(x => x != firstOperator))
                            {
                                throw new FormatException("Filter should contain only one operator in list of comparison filters");
                            }

                            return new LogicalFilter(firstOperator, filters);
                        })
                    .EnclosedInBraces();

            // Reads "(exist name)" or "(absent name)" and wraps the name in a FilterField.
            Parser<PresenceConditionFilter> presenceConditionFilterParser =
                Exist.XOr(Absent).SelectMany(_ => FieldName, (condition, fieldName) => new PresenceConditionFilter(new FilterField(fieldName), condition)).EnclosedInBraces();

            // Or restarts each alternative at the same position. Input that starts with "(" and
            // fails as a group can therefore still be read as a presence check.
            filter =
                comparisonFilterParser
                    .Or(logicalFilterParser)
                    .Or(presenceConditionFilterParser);

            // End() applies only to the returned parser, so nested filters need not reach the end
            // of input, but the top level must.
            return filter.End();
        }

        /// <summary>
        /// Subclasses build the comparison syntax here from the given operator parser and the
        /// delegate that creates a ComparisonFilter.
        /// </summary>
        protected abstract Parser<IFilter> CreateComparisonFilter(Func<string, string, ComparisonOperator, ComparisonFilter> modelFactory, Parser<ComparisonOperator> comparisonOperatorsParser);
    }
}
