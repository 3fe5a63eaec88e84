/*
 * Sequence helpers whose filters are lazy and run only when the result is enumerated.
 */
using Talk.Platform.Common.Data.Collections;

namespace Talk.Platform.Common.Extensions;

public static class EnumerableExtensions
{
    public static CachedEnumerable<T> Cached<T>(this IEnumerable<T> enumerable) => new(enumerable);

    public static IEnumerable<T> FilterOut<T>(
        this IEnumerable<T> enumerable,
        Func<T, bool> predicate,
        Action<T> onFilterOut)
    {
        // onFilterOut fires for every dropped item on each enumeration, so enumerating the result
        // twice calls it twice.
        return enumerable.Where(x =>
        {
            if (predicate(x))
            {
                onFilterOut(x);
                return false;
            }

            return true;
        });
    }

    public static IEnumerable<T> ConditionalWhere<T>(
        this IEnumerable<T> source,
        bool condition,
        Func<T, bool> predicate)
    {
        if (condition)
        {
            return source.Where(predicate);
        }

        return source;
    }

    public static IEnumerable<T> FilterNotNull<T>(this IEnumerable<T?> source)
    {
        // The null-forgiving operator only changes the static type; the items are the same
        // non-null elements.
        return source.Where(x => x != null)!;
    }
}
