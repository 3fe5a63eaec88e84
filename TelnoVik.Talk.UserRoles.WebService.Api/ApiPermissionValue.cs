/*
 * A permission reference with a Disabled flag, the element type of ApiUserRoleInfo.Permissions.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api;

public class ApiPermissionValue
{
    public string ProductId { get; init; } = null!;
    public string PermissionId { get; init; } = null!;
    public bool Disabled { get; init; }
}
