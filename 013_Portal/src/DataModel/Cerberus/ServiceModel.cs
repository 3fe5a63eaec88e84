/*
 * Names a service and the roles held in it, with the roles compared as a set. Equality ignores
 * role order and duplicates, and the hash XORs the hashes of the distinct roles so that it agrees
 * with equality.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus
{
    public class ServiceModel
    {
        public string Name { get; set; }

        public IList<string> Roles { get; set; }

        protected bool Equals(ServiceModel other)
        {
            // Both Roles lists must be non-null here, since the HashSet constructor throws
            // ArgumentNullException on null. For example, ["a","b","a"] equals ["b","a"].
            var roles = new HashSet<string>(Roles);
            var otherRoles = new HashSet<string>(other.Roles);
            return string.Equals(Name, other.Name) && roles.SetEquals(otherRoles);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (Name != null ? Name.GetHashCode() : 0);
                int rolesHash = 0;
                if (Roles != null)
                {
                    // Deduplicating first keeps a repeated role from cancelling itself out in the
                    // XOR; null Roles and null entries contribute 0.
                    foreach (var role in new HashSet<string>(Roles))
                    {
                        rolesHash ^= (role != null ? role.GetHashCode() : 0);
                    }
                }
                hashCode = (hashCode * 397) ^ rolesHash;
                return hashCode;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((ServiceModel)obj);
        }
    }
}
