/*
 * Reports the messenger room linked to a room's current conference as its single active resource,
 * finding the link by the conference's meeting key or conference key.
 */
using System.Runtime.CompilerServices;
using TelnoVik.Talk.ConferencesHistory.Services;
using TelnoVik.Talk.ExternalMessengerLinks.Entities;
using TelnoVik.Talk.ExternalMessengerLinks.Extensions;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Resources;
using TelnoVik.Talk.Resources.Events;
using TelnoVik.Talk.Resources.Extensions;
using TelnoVik.Talk.Resources.Services;
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;

namespace TelnoVik.Talk.ExternalMessengerLinks.Services;

public class ActiveMessengerRoomsService(IExternalMessengerLinkRepository linksRepository, IConferencesHistoryService conferencesHistoryService) : IActiveResourceService
{
    public async IAsyncEnumerable<ResourceRef> GetActiveResources(string domainId, string roomName, UserInfo userInfo)
    {
        var conference = await conferencesHistoryService.GetOrAddCurrentConference(domainId, roomName);
        var linkRef = conference.GetMessengerLinkRef();

        // With no stored link the sequence ends empty; otherwise it yields exactly one reference.
        var link = await linksRepository.Get(domainId, linkRef);
        if (link == null)
            yield break;

        yield return link.ToResourceRef(roomName);
    }

    /// <summary>
    /// An empty result leaves callers with no rooms for any messenger room key or resource type.
    /// </summary>
    public Task<string[]> GetRoomsWithActiveResource(string domainId, string resourceKey, ApiResourceType resourceType)
    {
        // для рассылки состояния комнаты внутри комнаты, здесь никогда не получиться узнать ключ комнаты по ключу чата
        return Task.FromResult(Array.Empty<string>());
    }

    /// <summary>
    /// Completes synchronously, and the event type is always MessengerRoom whatever resource is
    /// passed in.
    /// </summary>
    public Task<ResourceOpenedEvent> ConvertToEvent(ResourceRef resource)
    {
        return Task.FromResult(resource.ToResourceOpenedEvent(ApiResourceType.MessengerRoom));
    }
}
