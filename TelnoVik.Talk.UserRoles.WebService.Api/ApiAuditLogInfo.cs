/*
 * Describes who made a change and from where. It travels as the optional AuditLogInfo of
 * role-change requests, and every field except Timestamp may be null.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api;

public class ApiAuditLogInfo
{
    public DateTime Timestamp { get; init; }
    public string? DomainId { get; init; }
    public string? SessionId { get; init; }
    public string? ActorType { get; init; }
    public string? ActorId { get; init; }
    public string? Email { get; init; }
    public string? ActorIp { get; init; }
    public string? DeviceId { get; init; }
}
