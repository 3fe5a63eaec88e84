using TelnoVik.Talk.UserRoles.WebService.Api.Resources;

namespace TelnoVik.Talk.Resources.Events;

/// <summary>
/// Base of the events about one resource.
/// </summary>
public class ResourceEvent
{
    public string DomainId { get; init; }
    public ApiResourceType ResourceType { get; init; }
    public string ResourceKey { get; init; }
}
