/*
 * Payload for an opened resource, built by ToResourceOpenedEvent from a ResourceRef plus a
 * resource type; RoomName and the additional properties may be null.
 */
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;

namespace TelnoVik.Talk.Resources.Events;

/// <summary>
/// A resource was opened in a room.
/// </summary>
public class ResourceOpenedEvent
{
    public string DomainId { get; init; }
    public string? RoomName { get; init; }
    public ApiResourceType ResourceType { get; init; }
    public string ResourceKey { get; init; }
    public string ResourceTitle { get; init; }
    public Dictionary<string, object>? ResourceAdditionalProps { get; init; }
}
