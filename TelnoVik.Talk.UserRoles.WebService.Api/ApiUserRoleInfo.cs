namespace TelnoVik.Talk.UserRoles.WebService.Api;

/// <summary>
/// Permissions are null when the roles were asked for without them.
/// </summary>
public class ApiUserRoleInfo
{
    public string RoleId { get; init; } = null!;
    public string Title { get; init; } = null!;
    public string? Description { get; init; }
    public bool ClientVisible { get; init; }
    public bool Editable { get; init; }
    public ApiPermissionValue[]? Permissions { get; init; }
}
