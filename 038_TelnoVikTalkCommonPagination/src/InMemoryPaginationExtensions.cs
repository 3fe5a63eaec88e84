/*
 * Sorts an in-memory sequence ascending or descending by the same selector, so callers pick the
 * direction with one flag and one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.Talk.Common.Pagination;

internal static class InMemoryPaginationExtensions
{
    public static IOrderedEnumerable<TEntity> Order<TEntity, TMember>(this IEnumerable<TEntity> entities, Func<TEntity, TMember> selector, bool ascendingOrder)
        => ascendingOrder
                ? entities.OrderBy(selector)
                : entities.OrderByDescending(selector);
}
