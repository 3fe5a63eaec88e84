/*
 * Builds a DateIntervalCollection or TimeIntervalCollection from a sequence, projecting each item
 * to a (start, end) pair with two selectors or taking pairs directly, and passes any TimeProvider
 * and granularity to the constructor. Two internal helpers test bit ranges of a 64-bit mask.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using Backyard.Extensions.Enumerators;

namespace Backyard.Extensions;

public static class IntervalCollectionExtensions
{
    public static DateIntervalCollection ToDateIntervalCollection<TSource> (this IEnumerable<TSource> source, 
        Func<TSource, DateTime> startSelector, Func<TSource, DateTime> endSelector, TimeProvider? timeProvider = null)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(startSelector);
        ArgumentNullException.ThrowIfNull(endSelector);

        // Select is deferred, so the selectors run only when the constructor enumerates the
        // projected pairs.
        return new(source.Select(item => (startSelector(item), endSelector(item))), timeProvider);
    }

    public static DateIntervalCollection ToDateIntervalCollection(this IEnumerable<(DateTime start, DateTime end)> source, TimeProvider? timeProvider = null)
    {
        ArgumentNullException.ThrowIfNull(source);
        return new(source, timeProvider);
    }
    
    public static TimeIntervalCollection ToTimeIntervalCollection<TSource> (this IEnumerable<TSource> source, 
        Func<TSource, DateTime> startSelector, Func<TSource, DateTime> endSelector, TimeProvider? timeProvider = null,
        TimeSpan? granularity = null)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(startSelector);
        ArgumentNullException.ThrowIfNull(endSelector);

        return new(source.Select(item => (startSelector(item), endSelector(item))), timeProvider, granularity);
    }

    public static TimeIntervalCollection ToTimeIntervalCollection(this IEnumerable<(DateTime start, DateTime end)> source, 
        TimeProvider? timeProvider = null, TimeSpan? granularity = null)
    {
        ArgumentNullException.ThrowIfNull(source);
        return new(source, timeProvider, granularity);
    }
    
    /// <summary>
    /// Puts a required granularity before the time provider.
    /// </summary>
    public static TimeIntervalCollection ToTimeIntervalCollection(this IEnumerable<(DateTime start, DateTime end)> source, 
        TimeSpan granularity, TimeProvider? timeProvider = null)
    {
        ArgumentNullException.ThrowIfNull(source);
        return new(source, timeProvider, granularity);
    }

    /// <summary>
    /// Short-circuiting keeps BuildMask from being called unless startDiff is at least 0 and
    /// endDiff at most 63; otherwise the result is false.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static bool IsRangeUncoveredByMask(int startDiff, int endDiff, ulong mask)
        => startDiff >= 0 && endDiff <= 63 && (mask & BuildMask(startDiff, endDiff)) is 0;

    /// <summary>
    /// Sets bits left through right inclusive, for 0 &lt;= left &lt;= right &lt;= 63: with left 2
    /// and right 4, 0b11 xor 0b11111 gives 0b11100.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ulong BuildMask(int left, int right)
    {
        var leftMask = (1UL << left) - 1;
        // Right 63 is special-cased because a ulong shift by 64 uses a count of 0 in C#, which
        // would yield 0 instead of all bits.
        var rightMask = right is 63 ? ulong.MaxValue : (1UL << (right + 1)) - 1;
        return leftMask ^ rightMask;
    }
}
