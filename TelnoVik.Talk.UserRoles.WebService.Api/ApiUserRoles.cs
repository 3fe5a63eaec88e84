namespace TelnoVik.Talk.UserRoles.WebService.Api;

/// <summary>
/// Roles of one user outside a domain context.
/// </summary>
public class ApiUserRoles
{
    public string UserId { get; init; } = null!;
    public ApiUserRoleInfo[] Roles { get; init; } = [];
}
