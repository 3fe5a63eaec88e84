using System;
using System.Globalization;
using System.Text;
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    [PublicAPI]
    public class ComparisonFilter : IFilter
    {
        /// <summary>
        /// Letters, digits and these characters stay as they are in escaped field names; every
        /// other character is percent-encoded.
        /// </summary>
        private const string FieldNameChars = "/-_.{}:";

        public ComparisonFilter(FilterField field, ComparisonOperator @operator)
        {
            Field = field ?? throw new ArgumentNullException("field");
            Operator = @operator;
        }

        /// <summary>
        /// Shortcut for an equality filter on one field.
        /// </summary>
        public ComparisonFilter(string fieldName, object value)
            : this(new FilterField(fieldName, value), ComparisonOperator.Equal)
        {
        }

        public FilterType Type => FilterType.Comparison;

        public FilterField Field { get; private set; }

        public ComparisonOperator Operator { get; private set; }

        /// <summary>
        /// Writes "(name op value)": strings are quoted (except in Default mode) so the parser reads
        /// them back as strings, and Contains/StartsWith values get their '*' wildcards back.
        /// </summary>
        public string SerializeToString(FilterFieldFormatMode formatMode)
        {
            var value = FormatValue(formatMode);
            switch (Operator)
            {
                // Wildcards are added after quoting, so they sit outside the quotes, as in
                // *'abc'*.
                case ComparisonOperator.Substring:
                case ComparisonOperator.NotSubstring:
                case ComparisonOperator.SubstringIgnoreCase:
                case ComparisonOperator.NotSubstringIgnoreCase:
                    value = Symbols.WildCard + value + Symbols.WildCard;
                    break;
                case ComparisonOperator.Prefix:
                case ComparisonOperator.NotPrefix:
                case ComparisonOperator.PrefixIgnoreCase:
                case ComparisonOperator.NotPrefixIgnoreCase:
                    value += Symbols.WildCard;
                    break;
            }
            return $"({FormatName(formatMode)}{Operator.ToOperatorString()}{value})";
        }

        public override string ToString() => SerializeToString(FilterFieldFormatMode.Default);

        private string FormatName(FilterFieldFormatMode formatMode)
        {
            var name = Field.Name;
            // Lowercases only the first character, so UserName becomes userName; an empty name is
            // left alone.
            if ((formatMode & FilterFieldFormatMode.Camel) == FilterFieldFormatMode.Camel && name.Length > 0)
                name = char.ToLowerInvariant(name[0]) + name.Substring(1);

            // Flags are tested by mask, so modes combine, for example Camel together with
            // EscapeFieldName.
            if ((formatMode & FilterFieldFormatMode.EscapeFieldName) != FilterFieldFormatMode.EscapeFieldName)
                return name;

            var builder = new StringBuilder();
            foreach (var c in name)
                builder.Append(char.IsLetterOrDigit(c) || FieldNameChars.IndexOf(c) >= 0 ? c.ToString() : Uri.EscapeDataString(c.ToString()));
            return builder.ToString();
        }

        private string FormatValue(FilterFieldFormatMode formatMode)
        {
            switch (Field.Value)
            {
                case string s:
                    // Only the exact Default mode leaves strings bare; any other combination of
                    // flags quotes them.
                    return formatMode == FilterFieldFormatMode.Default ? s : Quote(s, formatMode);
                case long l:
                    // Longs get an l suffix to mark their type, so 42 is written as 42l.
                    return l.ToString(CultureInfo.InvariantCulture) + "l";
                case DateTime d:
                    // Round-trip format keeps the kind, so a UTC value ends in Z.
                    return d.ToString("o", CultureInfo.InvariantCulture);
                case bool b:
                    return b ? "true" : "false";
                default:
                    return Convert.ToString(Field.Value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// AutoChooseEnclosingChar takes the quote the value lacks; AllowEscapes escapes the quote
        /// and backslashes as the extended parser reads them.
        /// </summary>
        private static string Quote(string value, FilterFieldFormatMode formatMode)
        {
            // The apostrophe is the default. A double quote is chosen only when the value contains
            // an apostrophe and no double quote.
            var quote = Symbols.ApostropheChar;
            if ((formatMode & FilterFieldFormatMode.AutoChooseEnclosingChar) != 0)
            {
                var occurrences = new StringBuilder(value).FirstCharsOccurrences(Symbols.ApostropheChar, Symbols.QuoteChar);
                if (occurrences[0] >= 0 && occurrences[1] < 0)
                    quote = Symbols.QuoteChar;
            }

            if ((formatMode & FilterFieldFormatMode.AllowEscapes) != 0)
                value = value.Replace("\\", "\\\\").Replace(quote.ToString(), "\\" + quote);

            return quote + value + quote;
        }
    }
}
