/*
 * Compares two sequences in order using default equality. Two nulls match and one null does not;
 * [1,2] differs from [2,1].
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Portal.DataModel.Cerberus
{
    public static class IEnumerableExtensions
    {
        public static bool IsEquivalentTo<T>(this IEnumerable<T> @this, IEnumerable<T> other)
        {
            if (@this is null)
                return other is null;
            if (other is null)
                return false;

            return @this.SequenceEqual(other);
        }
    }
}
