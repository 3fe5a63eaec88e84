/*
 * Turns a ResourceRef into a ResourceOpenedEvent by copying its fields across and adding the
 * resource type, which the ref itself does not carry.
 */
using TelnoVik.Talk.Resources.Events;
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;

namespace TelnoVik.Talk.Resources.Extensions;

public static class ResourceRefExtensions
{
    /// <summary>
    /// The additional-properties dictionary is the same instance in the ref and the event.
    /// </summary>
    public static ResourceOpenedEvent ToResourceOpenedEvent(this ResourceRef resource, ApiResourceType resourceType) =>
        new()
        {
            DomainId = resource.DomainId,
            RoomName = resource.RoomName,
            ResourceType = resourceType,
            ResourceKey = resource.ResourceKey,
            ResourceTitle = resource.ResourceTitle,
            ResourceAdditionalProps = resource.ResourceAdditionalProps,
        };
}
