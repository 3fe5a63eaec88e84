/*
 * The fields of ApiCreateUserRoleParams except RoleId; Permissions defaults to an empty array.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api;

public class ApiUpdateUserRoleParams
{
    public string Title { get; init; } = null!;
    public string? Description { get; init; }
    public ApiUserRolePermissionParam[] Permissions { get; init; } = [];
    public ApiAuditLogInfo? AuditLogInfo { get; init; }
}
