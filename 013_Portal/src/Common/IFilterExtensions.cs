/*
 * Helpers over filter trees: joining two filters with And, listing and checking the fields that
 * comparisons use, and deciding whether a filter is restricted, meaning every leaf is an
 * exact-match comparison and all logical nodes use And.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kontur.Rest.Filter;
using Kontur.Utilities;

namespace Portal.Common
{
    public static class IFilterExtensions
    {
        /// <summary>
        /// A null side counts as no filter, so null.And(f) returns f itself and two nulls give
        /// null.
        /// </summary>
        public static IFilter And(this IFilter filter, IFilter anotherFilter)
        {
            if (filter == null)
                return anotherFilter;
            if (anotherFilter == null)
                return filter;
            return new LogicalFilter(LogicalOperator.And, new List<IFilter> {filter, anotherFilter});
        }

        /// <summary>
        /// Field names are compared ignoring case.
        /// </summary>
        public static bool ContainsField(this IFilter filter, string fieldName)
        {
            return filter.EnumerateFieldNames().Any(p => p.Equals(fieldName, StringComparison.OrdinalIgnoreCase));
        }

        public static IEnumerable<string> EnumerateFieldNames(this IFilter filter)
        {
            return filter.EnumerateComparisonFilters().Select(f => f.Field.Name);
        }

        /// <summary>
        /// Dispatches on Type; any type other than Comparison or Logical throws ArgumentException.
        /// </summary>
        public static bool IsRestricted(this IFilter filter)
        {
            if (filter.Type == FilterType.Comparison)
            {
                return IsRestricted((ComparisonFilter) filter);
            }

            if (filter.Type == FilterType.Logical)
            {
                return IsRestricted((LogicalFilter) filter);
            }

            throw new ArgumentException(string.Format("Unknown type of Filter: '{0}'.", filter.GetType().Name));
        }

        private static bool IsRestricted(LogicalFilter filter)
        {
            // The recursive call goes through the public overload because f is an IFilter. An
            // empty child list counts as restricted. Example: a = 1 AND b = 2 is restricted; a = 1
            // OR b = 2 is not.
            return filter.Filters.All(f => IsRestricted(f)) && filter.Operator == LogicalOperator.And;
        }

        private static bool IsRestricted(ComparisonFilter filter)
        {
            // A comparison on field "{base-any}" or with value "{blank}" (both checked via
            // IgnoreCaseEquals) is unrestricted, as is one using any operator other than Equals or
            // EqualsNotNull.
            return !filter.FieldName().IgnoreCaseEquals("{base-any}")
                   && !filter.FieldValue().IgnoreCaseEquals("{blank}")
                   && (filter.Operator == ComparisonOperator.Equals
                       || filter.Operator == ComparisonOperator.EqualsNotNull);
        }
    }
}
