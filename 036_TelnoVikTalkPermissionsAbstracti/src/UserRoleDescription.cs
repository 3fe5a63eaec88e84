/*
 * Extends role info with the role's permission values, keeping the array that was passed in.
 */
namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public class UserRoleDescription(
    string roleId,
    string title,
    bool clientVisible,
    params PermissionValue[] permissions)
    : UserRoleInfo(roleId, title, clientVisible)
{
    public PermissionValue[] Permissions { get; } = permissions;
}
