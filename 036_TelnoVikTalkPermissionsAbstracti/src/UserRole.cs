/*
 * Full role with its permission values, plus a Disabled flag and a user count that stays null
 * unless set.
 */
namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public class UserRole(
    string roleId,
    string title,
    bool clientVisible,
    bool disabled,
    params PermissionValue[] permissions)
    : UserRoleDescription(roleId, title, clientVisible, permissions)
{
    public bool Disabled { get; } = disabled;
    public int? UsersCount { get; init; }
}
