/*
 * Associates an optional user id with the role references it holds.
 */
namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public class UserRoleRefs
{
    public string? UserId { get; init; }
    public UserRoleRef[]? RoleRefs { get; init; }
}
