/*
 * Names who receives a permission: either one user or every user in a group, given by an id and a
 * type tag. Two subjects are equal when both id and type match.
 */
using System;

namespace Portal.Requisites
{
    public class PermissionSubject
    {
        /// <summary>
        /// Accepts any type value; the User and UsersInGroup factories fix the two used here.
        /// </summary>
        public PermissionSubject(Guid id, PermissionSubjectType type)
        {
            Id = id;
            Type = type;
        }

        public static PermissionSubject User(Guid userId)
        {
            return new PermissionSubject(userId, PermissionSubjectType.User);
        }

        public static PermissionSubject UsersInGroup(Guid groupId)
        {
            return new PermissionSubject(groupId, PermissionSubjectType.UsersInGroup);
        }

        public Guid Id { get; }
        public PermissionSubjectType Type { get; }

        protected bool Equals(PermissionSubject other)
        {
            return Id.Equals(other.Id) && Type == other.Type;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((PermissionSubject)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The enum is cast to int; unchecked lets the multiplication wrap on overflow.
                return (Id.GetHashCode()*397) ^ (int)Type;
            }
        }
    }
}
