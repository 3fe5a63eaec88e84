/*
 * Shortcuts that read a comparison filter's field name and its value as text.
 */
using Kontur.Rest.Filter;

namespace Portal.Common
{
    public static class ComparisonFilterExtensions
    {
        public static string FieldName(this ComparisonFilter filter)
        {
            return filter.Field.Name;
        }

        public static string FieldValue(this ComparisonFilter filter)
        {
            // A null Value throws NullReferenceException here.
            return filter.Field.Value.ToString();
        }
    }
}
