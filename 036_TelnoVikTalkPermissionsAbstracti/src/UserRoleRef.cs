/*
 * Minimal role reference: an immutable pair of role id and title.
 */
namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public class UserRoleRef(string roleId, string title)
{
    public string RoleId { get; } = roleId;
    public string Title { get; } = title;
}
