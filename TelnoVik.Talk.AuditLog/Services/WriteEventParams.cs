namespace TelnoVik.Talk.AuditLog.Services;

public class WriteEventParams
{
    public WriteEventParams(AuditLogEventType eventType, string? domainId = null)
    {
        EventType = eventType;
        DomainId = domainId;
    }

    public AuditLogEventType EventType { get; }

    /// <summary>
    /// The domain of the event; none takes the domain of the actor.
    /// </summary>
    public string? DomainId { get; }

    public Dictionary<string, object> UserDataEvent { get; init; } = new();
}
