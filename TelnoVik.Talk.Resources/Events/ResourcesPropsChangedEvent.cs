using TelnoVik.Talk.UserRoles.WebService.Api.Resources;

namespace TelnoVik.Talk.Resources.Events;

/// <summary>
/// The listed resources' additional properties took the given values.
/// </summary>
public class ResourcesPropsChangedEvent
{
    public string DomainId { get; init; }
    public ApiResourceType ResourceType { get; init; }
    public IReadOnlyCollection<string> ResourceKeys { get; init; }
    public Dictionary<string, object> ResourceAdditionalProps { get; init; }
}
