/*
 * Implements keyset pagination over IQueryable sources, plus a helper that loads a whole query in
 * parallel batches. GetPage resolves the sort member from the token and hashes the filtered,
 * sorted query. It rejects tokens whose stored version no longer matches that hash. It then
 * narrows the query to rows past the token's boundary through ApplyFilters and BuildPredicate,
 * orders it with ApplySort, reads one extra row to see whether more data exists, and builds next
 * and previous tokens from the page's edge rows. For non-unique members, Id breaks ties both in
 * sorting and in the boundary predicate, so the two must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Backyard.Data;
using Backyard.Data.Extensions;
using TelnoVik.Talk.Common.Extensions;
using Talk.Platform.Common.Helpers;
using TelnoVik.Talk.Common.Pagination.HashEvaluator;

namespace TelnoVik.Talk.Common.Pagination.Extensions;

public static class QueryableExtensions
{
    /// <summary>
    /// Counts the rows, queues one Skip/Take query per batch offset, and runs the queries with at
    /// most maxDegreeOfParallelism at once. For 25 rows and batchSize 10 the offsets are 0, 10 and
    /// 20, so three queries run. Rows are gathered in a ConcurrentBag, so the returned order is not
    /// the source order.
    /// </summary>
    public static async Task<List<T>> ToListByBatchAsync<T>(
        this IQueryable<T> source,
        int batchSize,
        int maxDegreeOfParallelism,
        CancellationToken token = new())
    {
        var result = new ConcurrentBag<T>();
        var tasks = new List<Func<Task>>();
        var totalCount = await source.CountAsync(token);
        for (var i = 0; i < totalCount; i += batchSize)
        {
            // Copies the offset because every lambda would otherwise share the loop variable i and
            // read its final value.
            var skip = i;
            tasks.Add(async () =>
                      {
                          foreach (var item in await source
                                                     .Skip(skip)
                                                     .Take(batchSize)
                                                     .ToListAsync(token))
                              result.Add(item);
                      });
        }

        await tasks.RunParallel(maxDegreeOfParallelism, token, false, null);

        return result.ToList();
    }

    internal static async Task<Page<TEntity, TMember>> GetPage<TEntity, TMember>(
        this IQueryable<TEntity> queryable,
        PageToken<TMember> pageToken,
        int take,
        bool ascendingOrder = true,
        IList<Expression<Func<TEntity, bool>>> filters = null,
        IHashEvaluator hashEvaluator = null)
        where TEntity : IHasPrimaryKey<string>
    {
        var memberSelector = ExpressionHelper.BuildMemberSelector<TEntity, TMember>(pageToken.MemberName);

        // The default hash covers the filters, the member and the sort, but not the token's
        // boundary, so every page of one query shares the same hash.
        hashEvaluator ??= new QueryableHashEvaluator<TEntity>(queryable
                                                               .ToHashableQuery(memberSelector, ascendingOrder, pageToken.MemberIsUnique, filters));

        var queryHash = hashEvaluator.Evaluate();

        // A first-page token has no version to check. Later tokens must come from the same query
        // shape, or the call throws.
        if (!pageToken.IsFirst && queryHash != pageToken.Version)
            throw new InvalidOperationException("Текущий PageToken не соответствует запросу");

        // A previous-page request reads backwards from the boundary by flipping the direction; the
        // rows are reversed back further down.
        if (pageToken.IsPrev)
            ascendingOrder = !ascendingOrder;

        queryable = queryable
                    .ApplyFilters(pageToken, filters, memberSelector, ascendingOrder)
                    .ApplySort(memberSelector, ascendingOrder, pageToken.MemberIsUnique);

        // Reading take + 1 rows shows whether more exist. With take 10, getting 11 rows means
        // another page follows, and the extra row is dropped.
        var objects = await queryable
                            .Take(take + 1)
                            .ToListAsync();

        var isLastPage = objects.Count <= take;
        if (!isLastPage)
            objects.RemoveAt(objects.Count - 1);
        if (pageToken.IsPrev)
            objects.Reverse();

        // The next token is omitted only when moving forward and nothing is left. After a backward
        // move it is always built from the last row.
        var nextPageToken = pageToken.IsNext && isLastPage
                                ? null
                                : PageToken<TMember>.CreateNext(objects.LastOrDefault(), memberSelector, pageToken.MemberIsUnique, queryHash, false);

        // The previous token is omitted on the first page, or when a backward move has reached the
        // start.
        var prevPageToken = pageToken.IsFirst || (pageToken.IsPrev && isLastPage)
                                ? null
                                : PageToken<TMember>.CreateNext(objects.FirstOrDefault(), memberSelector, pageToken.MemberIsUnique, queryHash, true);

        return new Page<TEntity, TMember>(objects, nextPageToken, prevPageToken);
    }

    private static IQueryable<TEntity> ToHashableQuery<TEntity, TMember>(
        this IQueryable<TEntity> queryable,
        Expression<Func<TEntity, TMember>> memberSelector,
        bool ascendingOrder,
        bool memberIsUnique,
        IList<Expression<Func<TEntity, bool>>> filters)
        where TEntity : IHasPrimaryKey<string>
    {
        // Builds the same filtered and sorted shape that GetPage pages over, without any boundary,
        // for hashing.
        if (filters is null)
            return queryable.ApplySort(memberSelector, ascendingOrder, memberIsUnique);

        // Filters are alternatives joined with Or. Enumerable.Aggregate throws on an empty list,
        // so filters must be either null or non-empty.
        var totalFilter = filters.Aggregate((totalFilter, currentFilter) => currentFilter.Or(totalFilter));

        return queryable.Where(totalFilter).ApplySort(memberSelector, ascendingOrder, memberIsUnique);
    }

    private static IQueryable<TEntity> ApplyFilters<TEntity, TMember>(
        this IQueryable<TEntity> queryable,
        PageToken<TMember> pageToken,
        IList<Expression<Func<TEntity, bool>>> filters,
        Expression<Func<TEntity, TMember>> memberSelector,
        bool ascendingOrder = true)
        where TEntity : IHasPrimaryKey<string>
    {
        if (filters is null)
            return pageToken.IsFirst
                       ? queryable
                       : queryable.Where(pageToken.BuildPredicate(memberSelector, ascendingOrder));

        // Each alternative gets the boundary predicate, so rows matching any filter are still
        // limited to those past the last row seen. The caller's list is overwritten in place. The
        // hash was computed before this point, from expressions built earlier.
        if (!pageToken.IsFirst)
        {
            for (var i = 0; i < filters.Count; ++i)
                filters[i] = filters[i].And(pageToken.BuildPredicate(memberSelector, ascendingOrder));
        }

        var totalFilter = filters.Aggregate((totalFilter, currentFilter) => currentFilter.Or(totalFilter));

        return queryable.Where(totalFilter);
    }

    private static IOrderedQueryable<TEntity> ApplySort<TEntity, TMember>(
        this IQueryable<TEntity> queryable,
        Expression<Func<TEntity, TMember>> memberSelector,
        bool ascendingOrder,
        bool memberIsUnique)
        where TEntity : IHasPrimaryKey<string>
    {
        return ascendingOrder ? SortAscending() : SortDescending();

        IOrderedQueryable<TEntity> SortAscending()
        {
            // For a non-unique member, Id breaks ties so the order is total and agrees with the Id
            // comparison in BuildPredicate.
            return memberIsUnique
                       ? queryable.OrderBy(memberSelector)
                       : queryable
                         .OrderBy(memberSelector)
                         .ThenBy(e => ((IHasPrimaryKey<string>)e).Id);
        }

        IOrderedQueryable<TEntity> SortDescending()
        {
            return memberIsUnique
                       ? queryable.OrderByDescending(memberSelector)
                       : queryable
                         .OrderByDescending(memberSelector)
                         .ThenByDescending(e => ((IHasPrimaryKey<string>)e).Id);
        }
    }

    private static Expression<Func<TEntity, bool>> BuildPredicate<TEntity, TMember>(
        this PageToken<TMember> pageToken,
        Expression<Func<TEntity, TMember>> memberSelector,
        bool ascendingOrder)
        where TEntity : IHasPrimaryKey<string>
    {
        var memberAndLastValueComparison = BuildMemberAndLastValueComparison(pageToken.LastValue, memberSelector, ascendingOrder);
        var paramExpr = memberSelector.Parameters[0];
        // A unique member needs only the member-versus-last-value test.
        if (pageToken.MemberIsUnique)
            return Expression.Lambda<Func<TEntity, bool>>(memberAndLastValueComparison, paramExpr);

        // For non-unique members, a row equal to the last value is kept when its Id lies past
        // LastObjectId in the sort direction. The entity's Id property is looked up by name.
        var lastValueExpr = Expression.Constant(pageToken.LastValue, typeof(TMember));
        var memberAndLastValueEquality = Expression.Equal(memberSelector.Body, lastValueExpr);
        var lastIdComparison = ExpressionHelper.BuildCompareExpression<TEntity, string>(
            Expression.Lambda<Func<TEntity, string>>(Expression.Property(paramExpr, "Id"), paramExpr),
            pageToken.LastObjectId,
            ascendingOrder);
        var predicate = Expression.AndAlso(memberAndLastValueEquality, lastIdComparison);

        // A null comparison, which happens when descending with a default last value, leaves only
        // the tie branch.
        return memberAndLastValueComparison == null
                   ? Expression.Lambda<Func<TEntity, bool>>(predicate, paramExpr)
                   : Expression.Lambda<Func<TEntity, bool>>(Expression.OrElse(memberAndLastValueComparison, predicate), paramExpr);
    }

    /// <summary>
    /// Builds the "member past the last value" test and treats default(TMember) as lowest, meaning
    /// null for references and 0 for numbers. Ascending, default comes first; descending, it comes
    /// last.
    /// </summary>
    private static Expression BuildMemberAndLastValueComparison<TEntity, TMember>(
        TMember lastValue,
        Expression<Func<TEntity, TMember>> memberSelector,
        bool ascendingOrder)
        where TEntity : IHasPrimaryKey<string>
    {
        Expression memberAndLastValueComparison;
        var defaultMemberValue = default(TMember);
        var defaultMemberValueExpr = Expression.Constant(defaultMemberValue, typeof(TMember));
        // When the last value is the default, every non-default value lies after it going up.
        // Going down none does, so null is returned.
        if (Equals(lastValue, defaultMemberValue))
        {
            memberAndLastValueComparison = ascendingOrder
                                               ? Expression.NotEqual(memberSelector.Body, defaultMemberValueExpr)
                                               : null;
        }
        else
        {
            memberAndLastValueComparison = ExpressionHelper.BuildCompareExpression(memberSelector, lastValue, ascendingOrder);
            if (ascendingOrder)
                return memberAndLastValueComparison;
            // When descending, rows holding the default value still lie ahead of any non-default
            // value, so they are added with OrElse.
            var memberIsDefaultValueComparison = Expression.Equal(memberSelector.Body, defaultMemberValueExpr);
            memberAndLastValueComparison = Expression.OrElse(memberAndLastValueComparison, memberIsDefaultValueComparison);
        }

        return memberAndLastValueComparison;
    }
}
