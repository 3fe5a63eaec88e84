/*
 * Holds one webhook event; EventId and Time default to a new GUID and the current UTC time.
 */
namespace Talk.Platform.Common.Events;

public class WebhookEvent
{
    public Guid EventId { get; set; } = Guid.NewGuid();

    public WebhookEventType EventType { get; set; }

    public string? DomainId { get; set; }

    public DateTime Time { get; set; } = DateTime.UtcNow;

    public Dictionary<string, object>? Payload { get; set; }
}
