namespace TelnoVik.Talk.AuditLog.Context;

/// <summary>
/// Who acts and from where: ActorId is the actor's key, ActorSid its id.
/// </summary>
public class AuditData
{
    public string? DomainId { get; set; }
    public string? ActorId { get; set; }
    public string? ActorSid { get; set; }
    public string? ActorType { get; set; }
    public string? Email { get; set; }
    public string? SessionIdHash { get; set; }
    public string? ClientIp { get; set; }
    public string? DeviceId { get; set; }
}
