/*
 * Builds And or Or groups from existing filters. When the receiver is already a group with the
 * same operator, its children are spliced in, so chained calls stay one level deep.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Kontur.Rest.Filter.Extensions
{
    [PublicAPI]
    public static class CombineFilterExtensions
    {
        public static IFilter Or(this IFilter filter, params IFilter[] otherFilters)
        {
            return Concat(filter, LogicalOperator.Or, otherFilters);
        }

        public static IFilter And(this IFilter filter, params IFilter[] otherFilters)
        {
            return Concat(filter, LogicalOperator.And, otherFilters);
        }

        public static IFilter Concat(this IFilter filter, LogicalOperator @operator, params IFilter[] otherFilters)
        {
            // With no other filters, the receiver comes back as it is and is not wrapped in a
            // one-item group.
            if (otherFilters.Length == 0)
            {
                return filter;
            }

            // Only the receiver is flattened. (a and b).And(c) gives And[a, b, c], (a or b).And(c)
            // gives And[(a or b), c], and groups passed in otherFilters stay nested.
            IEnumerable<IFilter> allFilters = filter.ExtractInnerFilters(@operator).Concat(otherFilters);
            return new LogicalFilter(@operator, allFilters.ToList());
        }

        private static IEnumerable<IFilter> ExtractInnerFilters(this IFilter filter, LogicalOperator @operator)
        {
            var logicalFilter = filter as LogicalFilter;
            if (logicalFilter?.Operator != @operator)
            {
                return new[] { filter };
            }

            return logicalFilter.Filters;
        }
    }
}
