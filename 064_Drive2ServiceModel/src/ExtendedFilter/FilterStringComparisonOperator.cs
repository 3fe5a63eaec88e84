/*
 * Closed set of string operators. The private constructor limits instances to the five static
 * ones, and each holds a token from Operators.
 */
namespace Drive2.ServiceModel.ExtendedFilter
{
    public sealed class FilterStringComparisonOperator
    {
        /// <summary>
        /// StringField, ListField and Path copy this token into ComparisonOperator. Prefix, Suffix
        /// and Substring give "prefix", "suffix" and "substr".
        /// </summary>
        internal readonly string Name;

        private FilterStringComparisonOperator(string name)
        {
            Name = name;
        }

        public static FilterStringComparisonOperator Equal = new FilterStringComparisonOperator(Operators.Equal);
        public static FilterStringComparisonOperator NotEqual = new FilterStringComparisonOperator(Operators.NotEqual);
        public static FilterStringComparisonOperator Prefix = new FilterStringComparisonOperator(Operators.Prefix);
        public static FilterStringComparisonOperator Suffix = new FilterStringComparisonOperator(Operators.Suffix);
        public static FilterStringComparisonOperator Substring = new FilterStringComparisonOperator(Operators.Substring);
    }
}
