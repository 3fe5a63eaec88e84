/*
 * Represents a filter that applies a PresenceCondition to a field name, with no value to compare.
 */
using System;
using System.Security;
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    [PublicAPI]
    public class PresenceConditionFilter : IFilter
    {
        public PresenceConditionFilter(FilterField field, PresenceCondition condition)
        {
            Field = field ?? throw new ArgumentNullException("field");
            Condition = condition;
        }

        /// <summary>
        /// Builds a name-only FilterField, so Value and Type stay null.
        /// </summary>
        public PresenceConditionFilter(string fieldName, PresenceCondition condition)
            : this(new FilterField(fieldName), condition)
        {
        }

        public FilterType Type => FilterType.PresenceCondition;

        public string SerializeToString(FilterFieldFormatMode formatMode)
        {
            // Parentheses in the name are refused because the output form (Condition name) uses
            // them as group delimiters. A null name skips the check and serializes as an empty
            // name.
            if (Field.Name?.IndexOfAny(new char[] {'(', ')'}) >= 0)
            {
                throw new SecurityException("PresenceConditionFilter field name contains special characters leading to incorrect serialization result, an exception is thrown to prevent filter injection");
            }
            return $"({Condition} {Field.Name})";
        }

        public FilterField Field { get; private set; }

        public PresenceCondition Condition { get; private set; }

        /// <summary>
        /// Shares the serialization, so ToString also throws for names with parentheses.
        /// </summary>
        public override string ToString() => SerializeToString(FilterFieldFormatMode.Default);
    }
}
