/*
 * Role ids to add and role ids to remove, each empty by default, plus optional audit information.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api;

public class ApiChangeUserRolesRequest
{
    public string[] AddedRoleIds { get; init; } = [];
    public string[] RemovedRoleIds { get; init; } = [];
    public ApiAuditLogInfo? AuditLogInfo { get; init; }
}
