/*
 * Builds an admin permission for a user with a new random id, Guid.Empty as owner when none is
 * given, PermissionObjects.Everything as target and ReadWrite access by default.
 */
using System;

namespace Portal.Requisites
{
    internal static class PermissionFactory
    {
        public static Permission CreateAdminPermissionForUser(Guid userId,
            Guid? permissionOwnerId = null,
            AccessLevel accessLevel = AccessLevel.ReadWrite)
        {
            return new Permission(
                Guid.NewGuid(),
                permissionOwnerId ?? Guid.Empty,
                PermissionSubject.User(userId),
                PermissionObjects.Everything,
                accessLevel);
        }
    }
}
