/*
 * Points at one permission by product id and permission id.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api;

public class ApiPermissionRef
{
    public string ProductId { get; init; } = null!;
    public string PermissionId { get; init; } = null!;
}
