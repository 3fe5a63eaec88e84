/*
 * Joins a sequence into one string with a separator that defaults to ", ", so [1, 2, 3] gives "1,
 * 2, 3". A null sequence yields an empty string. The shorter overload maps each element through
 * ToString.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Portal.DataModel.Common
{
    public static class EnumerableExtensions
    {
        public static string ToStringWithSeparator<T>(this IEnumerable<T> list, string separator = ", ")
        {
            return list.ToStringWithSeparator(elem => elem.ToString(), separator);
        }

        public static string ToStringWithSeparator<T>(this IEnumerable<T> list, Func<T, string> mapper, string separator = ", ")
        {
            return list == null ? string.Empty : string.Join(separator, list.Select(mapper));
        }
    }
}
