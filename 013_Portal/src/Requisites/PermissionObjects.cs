/*
 * Describes what a permission covers through three optional parts: a specific Id, a GroupId and an
 * object Type. The factories fix the combinations: a single entity (Id and Type), all entities of
 * a type in a group (GroupId and Type), all of a type (Type only) and Everything (all null). The
 * constructor is internal, but as the JsonConstructor it lets Json.NET build any combination.
 * Equality and hashing compare all three parts, so separately built instances with equal parts are
 * interchangeable as dictionary keys.
 */
using System;
using Newtonsoft.Json;

namespace Portal.Requisites
{
    public class PermissionObjects
    {
        /// <summary>
        /// A single shared instance; its getter-only properties cannot be changed after
        /// construction.
        /// </summary>
        public static readonly PermissionObjects Everything = new PermissionObjects(null, null, null);

        [JsonConstructor]
        internal PermissionObjects(Guid? id, Guid? groupId, PermissionObjectType? type)
        {
            Id = id;
            GroupId = groupId;
            Type = type;
        }

        public static PermissionObjects User(Guid userId)
        {
            return new PermissionObjects(userId, null, PermissionObjectType.User);
        }

        public static PermissionObjects Organization(Guid organizationId)
        {
            return new PermissionObjects(organizationId, null, PermissionObjectType.Organization);
        }

        /// <summary>
        /// The group itself is the target, so its id goes in Id, not GroupId.
        /// </summary>
        public static PermissionObjects UsersGroup(Guid groupId)
        {
            return new PermissionObjects(groupId, null, PermissionObjectType.UsersGroup);
        }

        public static PermissionObjects OrganizationsGroup(Guid groupId)
        {
            return new PermissionObjects(groupId, null, PermissionObjectType.OrganizationsGroup);
        }

        public static PermissionObjects UsersInGroup(Guid groupId)
        {
            // Here the id goes in GroupId with Type User, meaning every user inside that group.
            return new PermissionObjects(null, groupId, PermissionObjectType.User);
        }

        public static PermissionObjects OrganizationsInGroup(Guid groupId)
        {
            return new PermissionObjects(null, groupId, PermissionObjectType.Organization);
        }

        public static PermissionObjects AllUsers()
        {
            return new PermissionObjects(null, null, PermissionObjectType.User);
        }

        public static PermissionObjects AllOrganizations()
        {
            return new PermissionObjects(null, null, PermissionObjectType.Organization);
        }

        public static PermissionObjects AllUserGroups()
        {
            return new PermissionObjects(null, null, PermissionObjectType.UsersGroup);
        }

        public static PermissionObjects AllOrganizationGroups()
        {
            return new PermissionObjects(null, null, PermissionObjectType.OrganizationsGroup);
        }

        public Guid? Id { get; }
        public Guid? GroupId { get; }
        public PermissionObjectType? Type { get; }

        protected bool Equals(PermissionObjects other)
        {
            // Nullable Equals treats two nulls as equal, so Everything equals any other all-null
            // instance.
            return Id.Equals(other.Id) && GroupId.Equals(other.GroupId) && Type.Equals(other.Type);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // An exact type match is required, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != GetType())
                return false;
            return Equals((PermissionObjects)obj);
        }

        public override int GetHashCode()
        {
            // Multiplying may overflow, and unchecked lets it wrap. A null part hashes to 0, so
            // Everything hashes to 0.
            unchecked
            {
                var hashCode = Id.GetHashCode();
                hashCode = (hashCode * 397) ^ GroupId.GetHashCode();
                hashCode = (hashCode * 397) ^ Type.GetHashCode();
                return hashCode;
            }
        }
    }
}
