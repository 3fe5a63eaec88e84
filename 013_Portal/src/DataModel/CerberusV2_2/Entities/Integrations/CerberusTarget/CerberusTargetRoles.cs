/*
 * Holds a role-type permission target as a sorted role list, so two targets built from the same
 * roles in different orders compare and hash equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Portal.DataModel.CerberusV2_2.Entities.Integrations.CerberusTarget
{
    public class CerberusTargetRoles : ICerberusTarget, IEquatable<ICerberusTarget>, IEquatable<CerberusTargetRoles>
    {
        internal CerberusTargetRoles(IEnumerable<string> roles)
        {
            if (roles == null)
                roles = Enumerable.Empty<string>();
            // Sorting with the default string comparer puts equal collections in the same order.
            // Duplicates are kept, so ["a","a"] and ["a"] stay different.
            Roles = roles.OrderBy(r => r).ToList();
        }

        public CerberusTargetType Type => CerberusTargetType.Role;

        public IReadOnlyList<string> Roles { get; }

        public bool Equals(CerberusTargetRoles other)
        {
            // ReferenceEquals bypasses the overloaded == operator declared below.
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            if (other.GetType() != GetType())
                return false;
            if (Roles.Count != other.Roles.Count)
                return false;
            // Pairwise ordinal comparison of the two sorted lists.
            for (var i = 0; i < Roles.Count; ++i)
            {
                if (Roles[i] != other.Roles[i])
                    return false;
            }
            return true;
        }

        public bool Equals(ICerberusTarget other)
        {
            return Equals(other as CerberusTargetRoles);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CerberusTargetRoles);
        }

        public override int GetHashCode()
        {
            // Folds each role hash into the running value as (hash * 397) ^ roleHash. For [a, b]
            // that is ((0 * 397 ^ h(a)) * 397) ^ h(b). Overflow wraps under the default unchecked
            // context.
            return Roles.Aggregate(0, (hash, role) => hash * 397 ^ role.GetHashCode());
        }

        public static bool operator ==(CerberusTargetRoles left, CerberusTargetRoles right)
        {
            // object.Equals returns true for two nulls and false for one null; otherwise it calls
            // Equals(object) on the left operand.
            return Equals(left, right);
        }

        public static bool operator !=(CerberusTargetRoles left, CerberusTargetRoles right)
        {
            return !Equals(left, right);
        }
    }
}
