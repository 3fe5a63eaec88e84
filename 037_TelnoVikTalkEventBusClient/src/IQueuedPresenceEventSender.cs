/*
 * Contract for queueing presence events: the void enqueue methods cover device online, device
 * offline and room events.
 */
using Talk.Platform.EventBus.Api.Models.Presence;

namespace TelnoVik.Talk.EventBus.Client;

public interface IQueuedPresenceEventSender
{
    void EnqueueOnline(string domainId, string userId, string deviceId);

    void EnqueueOffline(string domainId, string userId, string deviceId);

    void EnqueueRoomEvent(string domainId, string userId, PresenceEvent eventType, string roomName);
}
