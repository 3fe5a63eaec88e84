/*
 * Computes medians of int, double or TimeSpan sequences: each overload sorts a copy, takes the
 * middle item for an odd count and averages the two middle items for an even count.
 */
namespace Talk.Platform.Common.Extensions;

public static class LinqExtensions
{
    public static double Median(this IEnumerable<int> source)
    {
        ArgumentNullException.ThrowIfNull(source);
        var sorted = source.OrderBy(x => x).ToList();
        var midPoint = sorted.GetMidPoint();
        // Dividing by 2D keeps the fraction: [3, 1, 2, 4] sorts to 1, 2, 3, 4, the midpoint is 2,
        // so the median is (2 + 3) / 2 = 2.5.
        return sorted.Count % 2 != 0 ? sorted[midPoint] : (sorted[midPoint - 1] + sorted[midPoint]) / 2D;
    }

    public static double Median(this IEnumerable<double> source)
    {
        ArgumentNullException.ThrowIfNull(source);
        var sorted = source.OrderBy(x => x).ToList();
        var midPoint = sorted.GetMidPoint();
        return sorted.Count % 2 != 0 ? sorted[midPoint] : (sorted[midPoint - 1] + sorted[midPoint]) / 2D;
    }

    public static TimeSpan Median(this IEnumerable<TimeSpan> source)
    {
        ArgumentNullException.ThrowIfNull(source);
        var sorted = source.OrderBy(x => x).ToList();
        var midPoint = sorted.GetMidPoint();
        return sorted.Count % 2 != 0 ? sorted[midPoint] : (sorted[midPoint - 1] + sorted[midPoint]) / 2D;
    }

    public static double Median<TSource>(this IEnumerable<TSource> source, Func<TSource, double> selector)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(selector);
        // Projects each item to a double and reuses the double overload.
        return source.Select(selector).Median();
    }

    private static int GetMidPoint<T>(this IList<T> list)
    {
        // Empty input throws InvalidOperationException instead of returning a value.
        if (list.Count == 0)
        {
            throw new InvalidOperationException("Cannot calculate median of an empty sequence.");
        }

        return list.Count / 2;
    }
}
