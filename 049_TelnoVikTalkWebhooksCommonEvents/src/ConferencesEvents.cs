/*
 * Webhook payloads for a conference starting or finishing; each sets its EventType through an
 * initializer, and only the started event also carries RoomName.
 */
namespace TelnoVik.Talk.Webhooks.Common.Events;

public class ConferencesFinishedWebhookEvent : WebhookEventBase
{
    public override WebhookEventType EventType { get; } = WebhookEventType.ConferencesFinished;

    public string? ConferenceKey { get; set; }
}

public class ConferencesStartedWebhookEvent : WebhookEventBase
{
    public override WebhookEventType EventType { get; } = WebhookEventType.ConferencesStarted;

    public string? RoomName { get; set; }
    public string? ConferenceKey { get; set; }
}
