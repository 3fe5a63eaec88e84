/*
 * A new role. RoleId and Title are declared non-null but start as null until set; Description and
 * AuditLogInfo may be null, and Permissions defaults to empty.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api;

public class ApiCreateUserRoleParams
{
    public string RoleId { get; init; } = null!;
    public string Title { get; init; } = null!;
    public string? Description { get; init; }
    public ApiUserRolePermissionParam[] Permissions { get; init; } = [];
    public ApiAuditLogInfo? AuditLogInfo { get; init; }
}
