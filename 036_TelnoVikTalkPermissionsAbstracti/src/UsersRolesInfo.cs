/*
 * Pairs an optional user id with a required array of role summaries.
 */
namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public class UsersRolesInfo
{
    public string? UserId { get; init; }
    public required UserRoleInfo[] Roles { get; init; }
}
