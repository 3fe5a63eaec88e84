/*
 * Async terminal operators on IQueryable that hand the query to one process-wide
 * IDataAsyncAdapter, held in a static field. The same calling code then runs against whichever
 * data provider's adapter was registered. AddDataAsyncAdapter must run before the first call, or
 * each method throws InvalidOperationException. List, first-or-default, any and count go straight
 * to the adapter; arrays and dictionaries are built in memory from the list.
 */
using System.Linq.Expressions;

namespace Backyard.Data.Extensions;

public static class QueryableAsyncExtensions
{
    /// <summary>
    /// Shared by every caller in the process; each assignment replaces the previous adapter.
    /// </summary>
    private static IDataAsyncAdapter? _adapter;

    internal static IDataAsyncAdapter Adapter
    {
        get => _adapter ?? throw new InvalidOperationException("No data async adapter is registered: call AddDataAsyncAdapter.");
        set => _adapter = value;
    }

    public static Task<List<T>> ToListAsync<T>(this IQueryable<T> source, CancellationToken cancellationToken = default) =>
        Adapter.ToListAsync(source, cancellationToken);

    /// <summary>
    /// Materializes through ToListAsync and then copies the list into an array, so the list and the
    /// array both exist until the copy ends.
    /// </summary>
    public static async Task<T[]> ToArrayAsync<T>(this IQueryable<T> source, CancellationToken cancellationToken = default) =>
        (await Adapter.ToListAsync(source, cancellationToken).ConfigureAwait(false)).ToArray();

    /// <summary>
    /// The whole query runs first; a repeated key then makes Enumerable.ToDictionary throw
    /// ArgumentException.
    /// </summary>
    public static async Task<Dictionary<TKey, TValue>> ToDictionaryAsync<T, TKey, TValue>(this IQueryable<T> source,
        Func<T, TKey> keySelector, Func<T, TValue> valueSelector, CancellationToken cancellationToken = default)
        where TKey : notnull =>
        (await Adapter.ToListAsync(source, cancellationToken).ConfigureAwait(false)).ToDictionary(keySelector, valueSelector);

    public static Task<T?> FirstOrDefaultAsync<T>(this IQueryable<T> source, CancellationToken cancellationToken = default) =>
        Adapter.FirstOrDefaultAsync(source, cancellationToken);

    /// <summary>
    /// The predicate is added with Queryable.Where, so it stays part of the expression tree that
    /// the adapter receives.
    /// </summary>
    public static Task<T?> FirstOrDefaultAsync<T>(this IQueryable<T> source, Expression<Func<T, bool>> predicate,
        CancellationToken cancellationToken = default) =>
        Adapter.FirstOrDefaultAsync(source.Where(predicate), cancellationToken);

    public static Task<bool> AnyAsync<T>(this IQueryable<T> source, CancellationToken cancellationToken = default) =>
        Adapter.AnyAsync(source, cancellationToken);

    public static Task<bool> AnyAsync<T>(this IQueryable<T> source, Expression<Func<T, bool>> predicate,
        CancellationToken cancellationToken = default) =>
        Adapter.AnyAsync(source.Where(predicate), cancellationToken);

    public static Task<int> CountAsync<T>(this IQueryable<T> source, CancellationToken cancellationToken = default) =>
        Adapter.CountAsync(source, cancellationToken);

    public static Task<int> CountAsync<T>(this IQueryable<T> source, Expression<Func<T, bool>> predicate,
        CancellationToken cancellationToken = default) =>
        Adapter.CountAsync(source.Where(predicate), cancellationToken);
}
