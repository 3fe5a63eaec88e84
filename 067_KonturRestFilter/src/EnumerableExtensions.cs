/*
 * A lazy prepend: InsertToHead yields the given element first and then the source items, reading
 * the source only as iteration reaches them.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    [PublicAPI]
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> InsertToHead<T>(this IEnumerable<T> enumerable, T elem)
        {
            yield return elem;
            foreach (var t in enumerable)
            {
                yield return t;
            }
        }
    }
}
