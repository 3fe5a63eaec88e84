/*
 * Lists event kinds: 1 for presence status, 2 for presence heartbeat.
 */
namespace Talk.Platform.EventBus.Api.Models
{
    public enum EventType
    {
        PresenceStatus = 1,
        PresenceHeartbeat = 2
    }
}
