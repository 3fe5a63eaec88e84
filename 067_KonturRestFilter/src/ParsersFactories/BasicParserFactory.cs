/*
 * Supplies the basic grammar for one braced comparison: a field name, an operator, then a raw
 * value, passed to the factory callback as name, value and operator.
 */
using System;
using Sprache;
using Kontur.Rest.Filter.Extensions;

namespace Kontur.Rest.Filter.ParsersFactories
{
    class BasicParserFactory : ParserFactory
    {
        protected override Parser<IFilter> CreateComparisonFilter(Func<string, string, ComparisonOperator, ComparisonFilter> modelFactory, Parser<ComparisonOperator> comparisonOperatorsParser)
        {
            return from comparisonFilter in
                (from fieldName in FieldName
                    from comparisonOperator in comparisonOperatorsParser
                    select Tuple.Create(fieldName, comparisonOperator))
                    .SelectMany(c => FieldValue, (c, fieldValue) => modelFactory(c.Item1, fieldValue, c.Item2))
                    .EnclosedInBraces()
                   select comparisonFilter;
        }

        /// <summary>
        /// A value is every character up to the next parenthesis, trimmed, so quotes and
        /// backslashes stay literal text and a value can never contain a parenthesis.
        /// </summary>
        private static readonly Parser<string> FieldValue =
            from chars in
                Parse.Many(Parse.Except(Parse.AnyChar, Parse.Chars('(', ')'))).Text().Token()
            select chars.Trim();
    }
}
