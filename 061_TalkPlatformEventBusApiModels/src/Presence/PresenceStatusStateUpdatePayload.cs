/*
 * Status-update payload naming the presence event, plus a device and a room.
 */
namespace Talk.Platform.EventBus.Api.Models.Presence;

public class PresenceStatusStateUpdatePayload
{
    public PresenceEvent Event { get; init; }
    public string DeviceId { get; init; }
    public string RoomName { get; init; }
}
