/*
 * Maps the local resource type onto the user roles service's enum for three supported types;
 * Conference, Note, Topic, Domain and None all throw ArgumentOutOfRangeException.
 */
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;

namespace TelnoVik.Talk.Resources.Extensions;

/// <summary>
/// Recording becomes the plural Recordings on the API side.
/// </summary>
public static class ResourceTypeExtensions
{
    /// <summary>
    /// Only the types the user roles service knows; any other throws.
    /// </summary>
    public static ApiResourceType ToApiResourceType(this ResourceType resourceType) =>
        resourceType switch
        {
            ResourceType.Whiteboard    => ApiResourceType.Whiteboard,
            ResourceType.Recording     => ApiResourceType.Recordings,
            ResourceType.MessengerRoom => ApiResourceType.MessengerRoom,
            _                          => throw new ArgumentOutOfRangeException(nameof(resourceType), resourceType, "Тип ресурса не поддерживается сервисом ролей"),
        };
}
