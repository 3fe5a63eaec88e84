/*
 * Reports which whiteboards are open in a room, and which rooms have a given whiteboard open, by
 * reading room links and whiteboard records through two injected services. GetActiveResources
 * turns a room's links into resource references. GetRoomsWithActiveResource goes the other way,
 * from a board key to room names. ConvertToEvent checks that the referenced board still exists
 * before it builds an opened event.
 */
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Resources;
using TelnoVik.Talk.Resources.Events;
using TelnoVik.Talk.Resources.Extensions;
using TelnoVik.Talk.Resources.Services;
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;
using TelnoVik.Talk.Whiteboards.Common;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Extensions;

namespace TelnoVik.Talk.Whiteboards.Services;

public class ActiveWhiteboardsService : IActiveResourceService
{
    public ActiveWhiteboardsService(IWhiteboardsService whiteboardsService, IWhiteboardLinksService whiteboardLinksService)
    {
        _whiteboardsService = whiteboardsService;
        _whiteboardLinksService = whiteboardLinksService;
    }

    /// <summary>
    /// This is an async iterator, so no lookup runs until the caller starts enumerating. A room
    /// with no links yields nothing.
    /// </summary>
    public async IAsyncEnumerable<ResourceRef> GetActiveResources(string domainId, string roomName, UserInfo userInfo)
    {
        var whiteboardLinks = await _whiteboardLinksService.GetByRooms(domainId, [roomName]);
        whiteboardLinks = whiteboardLinks.ToArray();

        if (whiteboardLinks.Length == 0)
            yield break;

        // Maps each board key to its link, so each fetched board can be paired with the link that
        // placed it in the room.
        var linksDict = whiteboardLinks.ToDictionary(link => link.WhiteboardKey);

        // Deduplicated keys are sent in a single batch request, with their count as the third
        // argument.
        var uniqueKeys = whiteboardLinks.Select(link => link.WhiteboardKey).Distinct().ToArray();
        var whiteboards = await _whiteboardsService.Get(domainId, uniqueKeys, uniqueKeys.Length);
        foreach (var whiteboard in whiteboards)
        {
            // Only boards that Get returns are yielded. A link whose board Get omits produces no
            // ResourceRef.
            var link = linksDict[whiteboard.Key];
            yield return link.ToResourceRef(whiteboard);
        }
    }

    public async Task<string[]> GetRoomsWithActiveResource(string domainId, string resourceKey, ApiResourceType resourceType)
    {
        // Other resource types are never linked to whiteboards, so they get an empty array without
        // a lookup.
        if (resourceType != ApiResourceType.Whiteboard)
            return [];

        var whiteboardLinks = await _whiteboardLinksService.GetByWhiteboardKey(domainId, resourceKey);

        // Null links and links without a room are dropped. Repeated room names are kept.
        var rooms = whiteboardLinks
                    .Where(link => link != null && link.RoomName != null)
                    .Select(w => w.RoomName)
                    .ToArray();

        // The null-forgiving operator is sound here because null RoomNames were filtered out
        // above.
        return rooms!;
    }

    public async Task<ResourceOpenedEvent> ConvertToEvent(ResourceRef resource)
    {
        // The fetched board is used only as an existence check. The event itself is built from the
        // incoming reference.
        var whiteboard = await _whiteboardsService.Get(resource.DomainId, resource.ResourceKey);
        if (whiteboard == null)
            throw new NotFoundException("Не найдена доска", LogLevel.Warning, "Не найдена доска key={key}", resource.ResourceKey);

        return resource.ToResourceOpenedEvent(ApiResourceType.Whiteboard);
    }


    private readonly IWhiteboardsService _whiteboardsService;
    private readonly IWhiteboardLinksService _whiteboardLinksService;
}
