/*
 * Wire tokens for filter comparisons, shared by both operator classes and sent as
 * FilterNode.ComparisonOperator.
 */
namespace Drive2.ServiceModel.ExtendedFilter
{
    internal static class Operators
    {
        public const string Equal = "==";
        public const string NotEqual = "!=";
        public const string GreaterOrEqual = ">=";
        public const string LessOrEqual = "<=";
        public const string Greater = ">";
        public const string Less = "<";
        public const string Prefix = "prefix";
        public const string Suffix = "suffix";
        /// <summary>
        /// The Substring token is shortened to "substr".
        /// </summary>
        public const string Substring = "substr";
    }
}
