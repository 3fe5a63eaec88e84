/*
 * One product's id and title with its ApiPermission list, which is empty by default.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api;

public class ApiUserRolesProductPermissions
{
    public string ProductId { get; init; } = null!;
    public string ProductTitle { get; init; } = null!;
    public ApiPermission[] Permissions { get; init; } = [];
}
