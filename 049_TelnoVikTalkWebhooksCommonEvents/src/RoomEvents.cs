/*
 * Webhook payloads for a user joining or leaving a room; both classes carry the same four
 * properties and differ only in EventType.
 */
namespace TelnoVik.Talk.Webhooks.Common.Events;

public class UserConnectedToRoomWebhookEvent : WebhookEventBase
{
    public override WebhookEventType EventType { get; } = WebhookEventType.UserConnectedToRoom;

    public string? RoomName { get; set; }

    /// <summary>
    /// Nothing in these classes ties this flag to whether UserKey or AnonymousId holds a value.
    /// </summary>
    public bool IsAnonymous { get; set; }

    public string? UserKey { get; set; }

    public string? AnonymousId { get; set; }
}

public class UserDisconnectedFromRoomWebhookEvent : WebhookEventBase
{
    public override WebhookEventType EventType { get; } = WebhookEventType.UserDisconnectedFromRoom;

    public string? RoomName { get; set; }

    public bool IsAnonymous { get; set; }

    public string? UserKey { get; set; }

    public string? AnonymousId { get; set; }
}
