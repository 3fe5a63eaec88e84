/*
 * Gives each of the three default role kinds a fixed role id and a predefined role object, and
 * tells whether a role id is one of those defaults.
 */
using System;
using TelnoVik.Talk.Permissions.Abstractions;
using TelnoVik.Talk.Permissions.Abstractions.Entities;

namespace TelnoVik.Talk.Permissions.Model;

public static class DefaultRoles
{
    /// <summary>
    /// The ids are constants, so this initializer can use them before they are declared; textual
    /// order matters only among readonly fields.
    /// </summary>
    public static readonly string[] AllRoleIds = {UserRoleId, AnonymousUserRoleId, GuestRoleId};

    public static readonly DefaultUserRoleType[] AllDefaultTypes =
    {
        DefaultUserRoleType.User, DefaultUserRoleType.AnonymousUser, DefaultUserRoleType.Guest
    };

    public const string UserRoleId = "default";
    public const string AnonymousUserRoleId = "defaultAnonymousUser";
    public const string GuestRoleId = "defaultGuest";

    public static PredefinedUserRole GetRoleByType(DefaultUserRoleType defaultUserRoleType)
    {
        // Any value other than the three listed, such as an integer cast to the enum, throws
        // rather than returning a role.
        return defaultUserRoleType switch
               {
                   DefaultUserRoleType.User          => PredefinedUserRoles.DefaultUser,
                   DefaultUserRoleType.AnonymousUser => PredefinedUserRoles.DefaultAnonymousUser,
                   DefaultUserRoleType.Guest         => PredefinedUserRoles.DefaultGuest,
                   _ => throw new ArgumentOutOfRangeException(nameof(defaultUserRoleType),
                                                              defaultUserRoleType,
                                                              "Неизвестный тип дефолтной роли")
               };
    }

    public static bool IsDefault(string roleId)
    {
        // Uses an exact, case-sensitive match against the three ids, so null or any other spelling
        // returns false.
        return AllRoleIds.Contains(roleId);
    }
}
