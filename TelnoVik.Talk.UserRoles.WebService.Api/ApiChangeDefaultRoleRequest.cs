/*
 * Permission references, empty unless given, plus optional audit information.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api;

public class ApiChangeDefaultRoleRequest
{
    public ApiPermissionRef[] PermissionRefs { get; init; } = [];
    public ApiAuditLogInfo? AuditLogInfo { get; init; }
}
