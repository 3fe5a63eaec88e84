/*
 * Maps a stored messenger link to the resource reference and the opened event used by the
 * resources layer, both keyed by the linked messenger room.
 */
using TelnoVik.Talk.ExternalMessengerLinks.Entities;
using TelnoVik.Talk.Resources;
using TelnoVik.Talk.Resources.Events;
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;

namespace TelnoVik.Talk.ExternalMessengerLinks.Extensions;

public static class ExternalMessengerLinkExtension
{
    /// <summary>
    /// The room name comes from the caller because the link does not hold it; the title stays
    /// empty.
    /// </summary>
    public static ResourceRef ToResourceRef(this ExternalMessengerLink link, string roomName)
    {
        return new ResourceRef
            {
                DomainId = link.DomainId,
                RoomName = roomName,
                ResourceKey = link.MessengerRoomId,
                ResourceTitle = string.Empty
            };
    }

    /// <summary>
    /// Carries the same fields as the reference, plus a fixed MessengerRoom resource type.
    /// </summary>
    public static ResourceOpenedEvent ToResourceOpenedEvent(this ExternalMessengerLink link, string roomName)
    {
        return new ResourceOpenedEvent
            {
                DomainId = link.DomainId,
                RoomName = roomName,
                ResourceKey = link.MessengerRoomId,
                ResourceTitle = string.Empty,
                ResourceType = ApiResourceType.MessengerRoom
            };
    }
}
