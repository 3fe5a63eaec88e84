/*
 * Reads, by reflection, the OperatorAttribute text attached to a ComparisonOperator enum member,
 * returning an empty string for members without one.
 */
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    [PublicAPI]
    public static class ComparisonOperatorExtensions
    {
        public static string ToOperatorString(this ComparisonOperator val)
        {
            var attributes = val.GetType().GetField(val.ToString()).GetCustomAttributes(typeof(OperatorAttribute), false);
            return attributes.Length > 0
                ? ((OperatorAttribute)attributes[0]).Text
                : string.Empty;
        }
    }
}
