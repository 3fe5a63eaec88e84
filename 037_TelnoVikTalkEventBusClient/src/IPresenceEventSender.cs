/*
 * Contract for sending presence events: user status changes, optionally for a device or room, and
 * heartbeats.
 */
using System.Threading.Tasks;

using Talk.Platform.EventBus.Api.Models.Presence;

namespace TelnoVik.Talk.EventBus.Client;

public interface IPresenceEventSender
{
    Task SendStatusChange(string domainId, string userId, string userKey, PresenceEvent eventType, string? deviceId = null, string? roomName = null);

    Task SendHeartbeat(PresenceHeartbeatStateUpdatePayload payload);
}
