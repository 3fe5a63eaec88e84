/*
 * Parses filter text into an IFilter tree using Sprache grammars. The constructor builds one
 * ComparisonFilterFactory and picks the extended grammar when SupportBracesAndEscapedQuotes is
 * set; otherwise it uses the basic grammar with TrimAllQuotes enabled. Parse and TryParse both go
 * through ParseInternal. ParseInternal adds outer braces when needed, runs the grammar and
 * collapses single-child And groups.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Kontur.Rest.Filter.ParsersFactories;
using Sprache;

namespace Kontur.Rest.Filter
{
    [PublicAPI]
    public class FilterParser : IFilterParser
    {
        private readonly Parser<IFilter> terminalFilter;

        public FilterParser(FilterRestrictions restrictions = FilterRestrictions.NoRestrictions, FilterOptions filterOptions = FilterOptions.Default, FilterSupportedTypes supportedTypes = FilterSupportedTypes.Default)
        {
            var factory = new ComparisonFilterFactory(filterOptions, supportedTypes);

            ParserFactory parserFactory;
            if (filterOptions.HasFlag(FilterOptions.SupportBracesAndEscapedQuotes))
            {
                parserFactory = new ExtendedParserFactory();
            }
            else
            {
                // The basic grammar keeps quotes and asterisks as raw value text, so the factory
                // strips all of them on the wildcard path.
                factory.TrimAllQuotes = true;
                parserFactory = new BasicParserFactory();
            }

            terminalFilter = parserFactory.CreateParser(factory, restrictions);
        }

        public IFilter Parse(string input)
        {
            try
            {
                return ParseInternal(input);
            }
            catch (ParseException ex)
            {
                // Only Sprache ParseException becomes FormatException; factory exceptions, such as
                // NotSupportedException for a leading-only wildcard, pass through unchanged.
                throw new FormatException($"Failed to parse filter from string '{input}'.", ex);
            }
        }

        public bool TryParse(string input, out IFilter filter)
        {
            try
            {
                var result = ParseInternal(input);
                filter = result;
                return true;
            }
            catch (Exception)
            {
                filter = null;
                return false;
            }
        }

        private IFilter ParseInternal(string input)
        {
            input = AddMissedBraces(input);
            var result = terminalFilter.Parse(input);
            return UnwrapEmptyLogicalFilter(result);
        }

        /// <summary>
        /// Unwraps LogicalFilter w/ exactly one child to single exactly child filter
        /// </summary>
        private static IFilter UnwrapEmptyLogicalFilter(IFilter filter)
        {
            var logicalFilter = filter as LogicalFilter;
            // Only And groups are unwrapped, recursively through nested single-child And groups; a
            // single-child Or group or any other operator is returned unchanged.
            if (logicalFilter?.Operator == LogicalOperator.And && logicalFilter.Filters.Count == 1)
            {
                return UnwrapEmptyLogicalFilter(logicalFilter.Filters.First());
            }
            return filter;
        }

        private static string AddMissedBraces(string input)
        {
            // Input with more than one open brace is wrapped in one extra pair, so two sibling
            // groups (A) op (B) become ((A) op (B)) and parse as one outer group; a lone group
            // keeps its braces.
            if (input.Count(x => x == '(') > 1)
                return '(' + input + (')');
            return input;
        }
    }
}
