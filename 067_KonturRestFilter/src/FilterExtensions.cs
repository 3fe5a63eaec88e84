/*
 * Flattens a filter tree into its leaves of one kind, either comparison filters or
 * presence-condition filters. Each method yields the filter itself when it matches and recurses
 * depth-first through LogicalFilter children in list order. It yields nothing for the other leaf
 * kind and throws ArgumentException for any other FilterType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    [PublicAPI]
    public static class FilterExtensions
    {
        public static IEnumerable<ComparisonFilter> EnumerateComparisonFilters(this IFilter filter)
        {
            if (filter.Type == FilterType.Comparison)
            {
                yield return (ComparisonFilter)filter;
                yield break;
            }

            if (filter.Type == FilterType.Logical)
            {
                var logicalFilter = (LogicalFilter)filter;
                // SelectMany keeps child order, so leaves come out left to right across nested
                // groups.
                foreach (var comparisonFilter in logicalFilter.Filters.SelectMany(EnumerateComparisonFilters))
                    yield return comparisonFilter;
                yield break;
            }

            if (filter.Type == FilterType.PresenceCondition)
            {
                yield break;
            }

            // Because this is an iterator, the exception surfaces only when the result is
            // enumerated, not when the method is called.
            throw new ArgumentException("Unknown type of filter: '" + filter.GetType().Name + "'.");
        }

        public static IEnumerable<PresenceConditionFilter> EnumeratePresenceConditionFilters(this IFilter filter)
        {
            if (filter.Type == FilterType.PresenceCondition)
            {
                yield return (PresenceConditionFilter)filter;
                yield break;
            }

            if (filter.Type == FilterType.Logical)
            {
                var logicalFilter = (LogicalFilter)filter;
                foreach (var presenceFilter in logicalFilter.Filters.SelectMany(EnumeratePresenceConditionFilters))
                    yield return presenceFilter;
                yield break;
            }

            if (filter.Type == FilterType.Comparison)
            {
                yield break;
            }

            // Same lazy throw as for comparison filters: an unknown filter type fails only once
            // enumeration reaches it.
            throw new ArgumentException("Unknown type of filter: '" + filter.GetType().Name + "'.");
        }
    }
}
