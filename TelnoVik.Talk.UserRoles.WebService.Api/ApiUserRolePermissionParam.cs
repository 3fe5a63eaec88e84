/*
 * Same shape as ApiPermissionValue, used for the permissions in the create and update role params.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api;

public class ApiUserRolePermissionParam
{
    public string ProductId { get; init; } = null!;
    public string PermissionId { get; init; } = null!;
    public bool Disabled { get; init; }
}
