/*
 * Permission pairs a subject and an object Identifier with an access level and compares by value
 * on all three. PermissionsCollection groups plain permissions with admin permissions, which grant
 * a level on a whole object type.
 */
namespace Portal.DataModel.Authorizator
{
    public class Permission
    {
        public Permission(
            Identifier subject,
            Identifier @object,
            AuthorizatorAccessLevel level)
        {
            Subject = subject;
            Object = @object;
            Level = level;
        }

        /// <summary>
        /// Субъект доступа.
        /// </summary>
        public Identifier Subject { get; }

        /// <summary>
        /// Объект доступа.
        /// </summary>
        public Identifier Object { get; }

        /// <summary>
        /// Уровень доступа.
        /// </summary>
        public AuthorizatorAccessLevel Level { get; }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (other.GetType() != GetType())
            {
                return false;
            }

            return Equals((Permission)other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the subject, object and level hashes with the 397 multiplier, using the
                // same three parts that Equals compares, so equal permissions hash alike.
                var hashCode = Subject != null ? Subject.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (Object != null ? Object.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)Level;
                return hashCode;
            }
        }

        /// <summary>
        /// Static Equals returns true for two nulls, false for one null, and otherwise calls the
        /// override.
        /// </summary>
        public static bool operator ==(Permission left, Permission right) => Equals(objA: left, objB: right);

        public static bool operator !=(Permission left, Permission right) => !Equals(objA: left, objB: right);

        /// <summary>
        /// Subject and Object must be non-null here; identifiers compare by type and lowercased id.
        /// </summary>
        private bool Equals(Permission other) => Subject.Equals(other.Subject) && Object.Equals(other.Object) && Level == other.Level;
    }

    public class PermissionsCollection
    {
        public Permission[] Permissions { get; set; }

        public AdminPermission[] AdminPermissions { get; set; }
    }
}
