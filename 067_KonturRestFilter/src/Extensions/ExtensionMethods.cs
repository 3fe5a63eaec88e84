/*
 * Provides element-by-element equality for arrays and an order-sensitive hash for lists. Both use
 * the default comparer unless one is passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Kontur.Rest.Filter.Extensions
{
    internal static class ExtensionMethods
    {
        public static bool ElementwiseEquals<T>(this T[] one, T[] other)
        {
            return one.ElementwiseEquals(other, EqualityComparer<T>.Default);
        }

        public static bool ElementwiseEquals<T>(this T[] one, T[] other, [NotNull] IEqualityComparer<T> comparer)
        {
            // Reference equality covers the same array and also two nulls; if only one side is
            // null, the next check fails.
            if (one == other)
            {
                return true;
            }

            if (one == null || other == null)
            {
                return false;
            }

            if (one.Length != other.Length)
            {
                return false;
            }

            for (int i = 0; i < one.Length; i++)
            {
                if (!comparer.Equals(one[i], other[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public static int ElementwiseHash<T>([CanBeNull] this IList<T> list)
        {
            return list.ElementwiseHash(EqualityComparer<T>.Default);
        }

        public static int ElementwiseHash<T>([CanBeNull] this IList<T> list, [NotNull] IEqualityComparer<T> comparer)
        {
            if (list == null)
            {
                return 0;
            }

            // The seed is the list's count, and each element folds in as (current * 397) ^ hash,
            // because * binds tighter than ^. The unchecked block lets the value wrap on overflow.
            // For [5] with int hashes: 1 * 397 = 397, then 397 ^ 5 = 392.
            return list.Aggregate(list.Count, (current, element) => unchecked(current * 397 ^ comparer.GetHashCode(element)));
        }
    }
}
