/*
 * Abstract base of every webhook payload, registered with System.Text.Json so that serializing
 * through this base type also writes a discriminator naming the concrete event class.
 */
using System.Text.Json.Serialization;

namespace TelnoVik.Talk.Webhooks.Common.Events;

[JsonDerivedType(typeof(RecordingCompletedWebhookEvent), "RecordingCompleted")]
[JsonDerivedType(typeof(TranscriptionReadyWebhookEvent), "TranscriptionReady")]
[JsonDerivedType(typeof(UserConnectedToRoomWebhookEvent), "UserConnectedToRoom")]
[JsonDerivedType(typeof(UserDisconnectedFromRoomWebhookEvent), "UserDisconnectedFromRoom")]
[JsonDerivedType(typeof(ConferencesStartedWebhookEvent), "ConferencesStarted")]
[JsonDerivedType(typeof(ConferencesFinishedWebhookEvent), "ConferencesFinished")]
public abstract class WebhookEventBase
{
    public abstract WebhookEventType EventType { get; }

    public string? DomainId { get; init; }
    /// <summary>
    /// EventId and Time have no setters and get their values once per instance when it is
    /// constructed, with Time in UTC.
    /// </summary>
    public Guid EventId { get; } = Guid.NewGuid();
    public DateTime Time { get; } = DateTime.UtcNow;
}
