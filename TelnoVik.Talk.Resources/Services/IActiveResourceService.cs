using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Resources.Events;
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;

namespace TelnoVik.Talk.Resources.Services;

/// <summary>
/// Resources of one kind that are open in conference rooms.
/// </summary>
public interface IActiveResourceService
{
    IAsyncEnumerable<ResourceRef> GetActiveResources(string domainId, string roomName, UserInfo userInfo);

    Task<string[]> GetRoomsWithActiveResource(string domainId, string resourceKey, ApiResourceType resourceType);

    Task<ResourceOpenedEvent> ConvertToEvent(ResourceRef resource);
}
