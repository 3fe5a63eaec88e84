/*
 * Equates client resolution requests whose Ids match and whose Names match ordinally; null equals
 * only null.
 */
using System;
using System.Collections.Generic;

namespace Portal.ApiKeys
{
    internal class ResolveClientRequestEqualityComparer : IEqualityComparer<ResolveClientRequest>
    {
        public bool Equals(ResolveClientRequest x, ResolveClientRequest y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x is null || y is null)
            {
                return false;
            }

            if (x.Id != y.Id)
            {
                return false;
            }

            if (!string.Equals(x.Name, y.Name, StringComparison.Ordinal))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// With a Name, the hash is Name hash × 23 + 17 and ignores Id. If Name is null, the
        /// nullable sum is null, so the hash falls back to 29 × Id hash; equal requests still hash
        /// alike.
        /// </summary>
        public int GetHashCode(ResolveClientRequest obj)
            => (((obj.Name?.GetHashCode()*23) + 17) ?? 29*obj.Id.GetHashCode());

    }
}
