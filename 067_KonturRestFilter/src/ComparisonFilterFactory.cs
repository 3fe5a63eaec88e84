/*
 * Turns a parsed field name, raw value text and comparison operator into a ComparisonFilter, and
 * decides which CLR type the value gets. Create first normalizes the name and value and returns
 * quoted text at once as a string. Otherwise it tries Guid, long, int, DateTime and bool in that
 * order, each only when its flag is enabled in the supported types. For Similar and NotSimilar it
 * then rewrites asterisk wildcards into contains or starts-with operators. TrimAllQuotes is set by
 * the owner before use and only changes how quotes are stripped on the wildcard path.
 */
using System;

namespace Kontur.Rest.Filter
{
    internal class ComparisonFilterFactory
    {
        /// <summary>
        /// Read on each Create call: IgnoreFieldNameCase lowercases names, and
        /// NotResolveFieldValueType skips all typed parsing so values stay strings.
        /// </summary>
        private readonly FilterOptions options;
        /// <summary>
        /// Bit flags that gate which typed parses are tried; they are also passed to every
        /// FilterField, which turns a value of an unsupported type into a string.
        /// </summary>
        private readonly FilterSupportedTypes supportedTypes;

        public ComparisonFilterFactory(FilterOptions options, FilterSupportedTypes supportedTypes)
        {
            this.options = options;
            this.supportedTypes = supportedTypes;
        }

        public ComparisonFilterFactory(FilterOptions options)
            : this(options, FilterSupportedTypes.Default)
        {
        }

        /// <summary>
        /// When true, wildcard values lose every leading and trailing asterisk and quote; when
        /// false, only one matching outer pair of quotes is removed.
        /// </summary>
        internal bool TrimAllQuotes { get; set; }

        public ComparisonFilter Create(string fieldName, string fieldValue, ComparisonOperator comparisonOperator)
        {
            // An empty name is rejected with the same exception type as a null one.
            if (string.IsNullOrEmpty(fieldName))
                throw new ArgumentNullException("fieldName");

            if (fieldValue == null)
                throw new ArgumentNullException("fieldValue");

            if (options.HasFlag(FilterOptions.IgnoreFieldNameCase))
                fieldName = fieldName.ToLowerInvariant();

            // Trimming comes before quote detection so that a value with spaces around its quotes
            // is still seen as quoted.
            fieldValue = fieldValue.Trim();

            var quotedValue = GetWrappingQuote(fieldValue);
            // A value wrapped in a matching pair of quotes skips both type resolution and wildcard
            // handling, so '42' stays the string 42 and '*ab*' keeps its asterisks with the
            // operator unchanged.
            if (quotedValue != null) //quoted fieldValue is always string
            {
                var s = fieldValue.Substring(1, fieldValue.Length - 2);
                return new ComparisonFilter(new FilterField(fieldName, s, supportedTypes), comparisonOperator);
            }

            if (!options.HasFlag(FilterOptions.NotResolveFieldValueType))
            {
                Guid guid;
                if ((supportedTypes & FilterSupportedTypes.Guid) != FilterSupportedTypes.None &&
                    Guid.TryParse(fieldValue, out guid))
                {
                    return new ComparisonFilter(new FilterField(fieldName, guid, supportedTypes), comparisonOperator);
                }

                long longValue;
                // A long needs an l or L suffix, so 42L becomes the long 42 while plain 42 falls
                // through to the int check; TrimEnd drops every trailing l or L before parsing.
                if ((supportedTypes & FilterSupportedTypes.Long) != FilterSupportedTypes.None &&
                    fieldValue.EndsWith("l", StringComparison.OrdinalIgnoreCase) &&
                    long.TryParse(fieldValue.TrimEnd('l', 'L'), out longValue))
                {
                    return new ComparisonFilter(
                        new FilterField(fieldName, longValue, supportedTypes), comparisonOperator);
                }

                int intValue;
                if ((supportedTypes & FilterSupportedTypes.Int) != FilterSupportedTypes.None &&
                    int.TryParse(fieldValue, out intValue))
                {
                    return new ComparisonFilter(new FilterField(fieldName, intValue, supportedTypes), comparisonOperator);
                }

                DateTime dateValue;
                // Parsed with the invariant culture and RoundtripKind, so the text itself, not the
                // server locale, decides the format and the resulting DateTimeKind.
                if ((supportedTypes & FilterSupportedTypes.Datetime) != FilterSupportedTypes.None &&
                    DateTime.TryParse(
                        fieldValue,
                        System.Globalization.CultureInfo.InvariantCulture,
                        System.Globalization.DateTimeStyles.RoundtripKind,
                        out dateValue))
                {
                    return new ComparisonFilter(
                        new FilterField(fieldName, dateValue, supportedTypes), comparisonOperator);
                }

                bool boolValue;
                if ((supportedTypes & FilterSupportedTypes.Bool) != FilterSupportedTypes.None &&
                    bool.TryParse(fieldValue, out boolValue))
                {
                    return new ComparisonFilter(new FilterField(fieldName, boolValue, supportedTypes), comparisonOperator);
                }
            }

            // Reached only when no typed parse matched; a null from CreateSimilarFilter means the
            // value had no asterisks, and the plain string filter below keeps the Similar or
            // NotSimilar operator.
            if (comparisonOperator == ComparisonOperator.Similar || comparisonOperator == ComparisonOperator.NotSimilar)
            {
                var similarFilter = CreateSimilarFilter(fieldName, fieldValue, comparisonOperator == ComparisonOperator.Similar);
                if (similarFilter != null)
                {
                    return similarFilter;
                }
            }

            return new ComparisonFilter(new FilterField(fieldName, fieldValue, supportedTypes), comparisonOperator);
        }

        /// <summary>
        /// Maps wildcard placement to a concrete operator: *ab* gives Contains or NotContains with
        /// ab, ab* gives StartsWith or NotStartsWith with ab, *ab throws, and ab returns null. A
        /// lone asterisk counts as both ends and yields Contains with an empty value.
        /// </summary>
        private ComparisonFilter CreateSimilarFilter(string fieldName, string fieldValue, bool isSimilar)
        {
            var endsWithWildCard = fieldValue.EndsWith("*");
            var startsWithWildCard = fieldValue.StartsWith("*");

            ComparisonOperator comparisonOperator;
            if (startsWithWildCard && endsWithWildCard)
            {
                comparisonOperator = isSimilar
                    ? ComparisonOperator.Contains
                    : ComparisonOperator.NotContains;
                fieldValue = fieldValue.Trim('*');
            }
            else if (endsWithWildCard)
            {
                comparisonOperator = isSimilar
                    ? ComparisonOperator.StartsWith
                    : ComparisonOperator.NotStartsWith;
                fieldValue = fieldValue.TrimEnd('*');
            }
            else if (startsWithWildCard)
            {
                throw new NotSupportedException($"'Ends with' similar operator is not supported, but given filter value {fieldName} and similar operator");
            }
            else
            {
                return null;
            }

            // With wildcards outside quotes, *'ab'* first trims to 'ab' and then to ab on either
            // branch.
            if (TrimAllQuotes)
            {
                fieldValue = fieldValue.Trim('*', '\'', '"');
            }
            else
            {
                fieldValue = RemoveWrappedQuotes(fieldValue);
            }
            return new ComparisonFilter(new FilterField(fieldName, fieldValue, supportedTypes), comparisonOperator);
        }

        private static string RemoveWrappedQuotes(string value)
        {
            var quotedValue = GetWrappingQuote(value);
            if (quotedValue != null)
            {
                return value.Substring(1, value.Length - 2);
            }
            return value;
        }

        /// <summary>
        /// Returns the quote character only when the first and last characters are the same kind of
        /// quote, so mixed quotes or a one-character value give null.
        /// </summary>
        private static char? GetWrappingQuote(string fieldValue)
        {
            if (fieldValue.Length < 2)
                return null;

            var lastIndex = fieldValue.Length - 1;

            if (fieldValue[0] == '\'' && fieldValue[lastIndex] == '\'')
                return '\'';

            if (fieldValue[0] == '"' && fieldValue[lastIndex] == '"')
                return '"';

            return null;
        }
    }
}
