/*
 * Mutable input for creating a role: optional title, description and per-permission settings.
 */
namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public class CreateUserRoleParams
{
    public string? Title { get; set; }

    public string? Description { get; set; }

    public UserRolePermissionParam[]? Permissions { get; set; }
}
