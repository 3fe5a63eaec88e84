/*
 * Supplies the extended comparison grammar. Here a value is either a quoted string with backslash
 * escapes and optional asterisks outside the quotes, or the same unquoted text as in the basic
 * grammar. The quoted form is rebuilt with its quotes and asterisks, so the factory can still see
 * wildcards and strip the outer quotes.
 */
using System;
using System.Linq;
using Sprache;
using Kontur.Rest.Filter.Extensions;

namespace Kontur.Rest.Filter.ParsersFactories
{
    class ExtendedParserFactory : ParserFactory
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

        private static readonly Parser<string> NonStringFieldValueParser =
            from chars in
                Parse.Many(Parse.Except(Parse.AnyChar, Parse.Chars('(', ')'))).Text().Token()
            select chars.Trim();

        private static readonly Parser<string> OptionalWildCard =
                from option in Parse.Optional(Parse.Char('*'))
                select option.IsDefined ? option.Get().ToString() : string.Empty;
        
        private static readonly Parser<string> EscapedQuotesOrSlash = 
            from escape in Parse.Char('\\')
            from ch in Parse.Chars('\'', '"', '\\')
            select ch.ToString();

        /// <summary>
        /// Reports failure at the original position instead of where the inner parser stopped. XOr
        /// tries its second option only when the first consumed nothing, so this lets it fall back
        /// after a lone asterisk that has no quote.
        /// </summary>
        private static Parser<T> RestoreInputOnFailure<T>(Parser<T> parser)
        {
            return input =>
            {
                var parsed = parser(input);
                return parsed.WasSuccessful ? parsed : Result.Failure<T>(input, parsed.Message, parsed.Expectations);
            };
        }

        /// <summary>
        /// Reads characters other than the given quote and backslash, turning \' \" and \\ into the
        /// bare character. A backslash before any other character ends the text there, so the
        /// closing quote is not found and parsing fails.
        /// </summary>
        private static Parser<string> TextWithoutChar(char ignoreChar)
        {
            return
                from chars in 
                    Parse.Many((from t in Parse.Except(Parse.AnyChar, Parse.Chars(ignoreChar, '\\')) select t.ToString()).Or(EscapedQuotesOrSlash))
                select string.Concat(chars);
        }

        /// <summary>
        /// Example: 'it\'s' reads it's and is rebuilt as 'it's', which the factory unwraps to it's.
        /// With a Similar operator, *'ab'* is rebuilt unchanged and becomes a Contains filter for
        /// ab. Once an opening quote has matched, a missing closing quote is a parse error rather
        /// than a fallback.
        /// </summary>
        private static readonly Parser<string> QuotedStringValue =
                from opening in RestoreInputOnFailure(
                    from wildCard in OptionalWildCard
                    from quote in Parse.Chars('\'', '"')
                    select Tuple.Create(wildCard, quote))
                let leadWildCard = opening.Item1
                let lead = opening.Item2
                from result in TextWithoutChar(lead)
                from tail in Parse.Char(lead)
                from trailWildCard in OptionalWildCard
                select leadWildCard + lead + result + tail + trailWildCard;

        private static readonly Parser<string> FieldValue =
            Parse.XOr(QuotedStringValue, NonStringFieldValueParser);
    }
}
