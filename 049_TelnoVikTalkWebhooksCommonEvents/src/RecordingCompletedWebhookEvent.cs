/*
 * Webhook payload for a completed recording, identified by RecordingKey, with a fixed EventType.
 */
namespace TelnoVik.Talk.Webhooks.Common.Events;

public class RecordingCompletedWebhookEvent : WebhookEventBase
{
    public override WebhookEventType EventType { get; } = WebhookEventType.RecordingCompleted;

    public string? RecordingKey { get; set; }
}
