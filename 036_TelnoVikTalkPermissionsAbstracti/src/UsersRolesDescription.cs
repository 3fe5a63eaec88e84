/*
 * Pairs an optional user id with a required array of full role descriptions.
 */
namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public class UsersRolesDescription
{
    public string? UserId { get; init; }

    public required UserRoleDescription[] Roles { get; init; }
}
