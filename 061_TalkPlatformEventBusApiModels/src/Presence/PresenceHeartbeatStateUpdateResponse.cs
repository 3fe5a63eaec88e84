/*
 * Response type for heartbeat state updates; it has no members.
 */
namespace Talk.Platform.EventBus.Api.Models.Presence
{
    public class PresenceHeartbeatStateUpdateResponse
    {
    }
}
