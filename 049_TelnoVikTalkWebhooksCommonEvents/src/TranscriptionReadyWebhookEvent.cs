/*
 * Webhook payload for a ready transcription, identified by an init-only RecordingKey.
 */
namespace TelnoVik.Talk.Webhooks.Common.Events;

public class TranscriptionReadyWebhookEvent : WebhookEventBase
{
    public override WebhookEventType EventType { get; } = WebhookEventType.TranscriptionReady;

    public string? RecordingKey { get; init; }
}
