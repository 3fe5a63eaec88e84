/*
 * Closed set of operators for ordered values such as int, long and DateTime. The private
 * constructor allows only the six static instances below, and each one carries a token from
 * Operators.
 */
namespace Drive2.ServiceModel.ExtendedFilter
{
    public sealed class FilterComparableComparisonOperator
    {
        /// <summary>
        /// FilterNodeBuilder copies this token into FilterNode.ComparisonOperator, for example
        /// "&gt;=" for MoreOrEqual.
        /// </summary>
        internal readonly string Name;

        private FilterComparableComparisonOperator(string name)
        {
            Name = name;
        }

        public static FilterComparableComparisonOperator Equal = new FilterComparableComparisonOperator(Operators.Equal);
        public static FilterComparableComparisonOperator NotEqual = new FilterComparableComparisonOperator(Operators.NotEqual);
        public static FilterComparableComparisonOperator LessOrEqual = new FilterComparableComparisonOperator(Operators.LessOrEqual);
        /// <summary>
        /// The More-named instances map to the Greater tokens: MoreOrEqual is "&gt;=" and More is
        /// "&gt;".
        /// </summary>
        public static FilterComparableComparisonOperator MoreOrEqual = new FilterComparableComparisonOperator(Operators.GreaterOrEqual);
        public static FilterComparableComparisonOperator Less = new FilterComparableComparisonOperator(Operators.Less);
        public static FilterComparableComparisonOperator More = new FilterComparableComparisonOperator(Operators.Greater);
    }
}
