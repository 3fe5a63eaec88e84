using Microsoft.Extensions.Logging;
using TelnoVik.Talk.AuditLog.Context;

namespace TelnoVik.Talk.AuditLog;

/// <summary>
/// The current audit context taken at one moment, to pass to services that keep their own audit.
/// </summary>
public class AuditLogInfo
{
    public DateTime Timestamp { get; init; }
    public string? DomainId { get; init; }
    public string? SessionId { get; init; }
    public string? ActorType { get; init; }
    public string? ActorId { get; init; }
    public string? Email { get; init; }
    public string? ActorIp { get; init; }
    public string? DeviceId { get; init; }

    /// <summary>
    /// Outside an audit context the info names no actor, and a warning is logged.
    /// </summary>
    public static AuditLogInfo Create(ILogger logger)
    {
        var data = AuditContextScope.Current;
        if (data == null)
            logger.LogWarning("Аудит-контекст не задан, действие записывается без автора");

        return new AuditLogInfo
        {
            Timestamp = DateTime.UtcNow,
            DomainId = data?.DomainId,
            SessionId = data?.SessionIdHash,
            ActorType = data?.ActorType,
            ActorId = data?.ActorId,
            Email = data?.Email,
            ActorIp = data?.ClientIp,
            DeviceId = data?.DeviceId,
        };
    }
}
