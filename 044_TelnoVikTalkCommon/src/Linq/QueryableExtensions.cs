/*
 * Adds a half-open date range filter to a query by building one expression from the caller's date
 * selector.
 */
using System.Linq.Expressions;

namespace TelnoVik.Talk.Common.Linq;

public static class QueryableExtensions
{
    /// <summary>
    /// Keeps the items whose date is in [from, to).
    /// </summary>
    public static IQueryable<T> BetweenDates<T>(this IQueryable<T> query, Expression<Func<T, DateTime>> date, DateTime from, DateTime to)
    {
        // Both comparisons reuse date.Body with the selector's own parameters, so the filter stays
        // one lambda; an item dated exactly at to is excluded, one at from kept.
        var body = Expression.AndAlso(Expression.GreaterThanOrEqual(date.Body, Expression.Constant(from)),
                                      Expression.LessThan(date.Body, Expression.Constant(to)));
        return query.Where(Expression.Lambda<Func<T, bool>>(body, date.Parameters));
    }
}
