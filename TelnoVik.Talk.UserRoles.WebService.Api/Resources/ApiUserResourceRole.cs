namespace TelnoVik.Talk.UserRoles.WebService.Api.Resources;

/// <summary>
/// ResourceId is set where roles on several resources come back at once.
/// </summary>
public class ApiUserResourceRole
{
    public string? ResourceId { get; init; }
    public string RoleId { get; init; } = null!;
}
