/*
 * Maps a permission subject to the PermissionObjects that describe the same users, so a subject
 * can itself be the target of a permission.
 */
using System;

namespace Portal.Requisites
{
    public static class PermissionSubjectExtensions
    {
        /// <summary>
        /// Возвращает PermissionObjects, для которого данный Subject является конкретным объектом.
        /// </summary>
        public static PermissionObjects AsObject(this PermissionSubject subject)
        {
            switch (subject.Type)
            {
                case PermissionSubjectType.User:
                    // A user becomes Id plus Type User, with no GroupId.
                    return PermissionObjects.User(subject.Id);

                case PermissionSubjectType.UsersInGroup:
                    // The group id moves to GroupId with Type User, not to Id.
                    return PermissionObjects.UsersInGroup(subject.Id);

                default:
                    // Any other enum value, including one cast from an int, ends up here.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
