/*
 * Manages links that connect a whiteboard to a room, or to no room when RoomName is null, each
 * with its own generated key and an opened flag. Room-bound links start opened and are later
 * reopened or closed through ChangeState, which changes the stored link and throws
 * NotFoundException when no link matches domain, room and whiteboard key. Open checks for an
 * existing link before it decides between reopening and creating, while Delete and the Get and
 * GetByRooms queries only read or remove records.
 */
using System.Linq.Expressions;

using Backyard.Data.Extensions;

using Microsoft.Extensions.Logging;

using MongoDB.Driver;

using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Helpers;

namespace TelnoVik.Talk.Whiteboards.Services;

public class WhiteboardLinksService : IWhiteboardLinksService
{
    public WhiteboardLinksService(IExtendedRepository<WhiteboardLink> whiteboardLinkRepository)
    {
        _whiteboardLinkRepository = whiteboardLinkRepository;
    }

    public async Task<WhiteboardLink> Create(
        string domainId,
        string roomName,
        string whiteboardKey,
        bool sharePermanentAccess,
        WhiteboardLinkType whiteboardLinkType,
        UserRef createdBy
    )
    {
        // A room-bound link is stored opened (last argument true) with a new key of size
        // linkKeySize from WhiteboardsHelper.CreateKey.
        var whiteboardLink = new WhiteboardLink(
            string.Empty,
            domainId,
            whiteboardKey,
            roomName,
            WhiteboardsHelper.CreateKey(linkKeySize),
            sharePermanentAccess,
            whiteboardLinkType,
            DateTime.UtcNow,
            createdBy,
            true
        );

        await _whiteboardLinkRepository.AddAsync(whiteboardLink);

        return whiteboardLink;
    }

    public async Task<WhiteboardLink> Create(
        string domainId,
        string whiteboardKey,
        WhiteboardLinkType whiteboardLinkType,
        UserRef createdBy
    )
    {
        // A roomless link has a null RoomName, no permanent access and starts closed; the Get
        // overload that filters on RoomName == null and link type finds links of this shape.
        var whiteboardLink = new WhiteboardLink(
            string.Empty,
            domainId,
            whiteboardKey,
            null,
            WhiteboardsHelper.CreateKey(linkKeySize),
            false,
            whiteboardLinkType,
            DateTime.UtcNow,
            createdBy,
            false
        );

        await _whiteboardLinkRepository.AddAsync(whiteboardLink);

        return whiteboardLink;
    }

    public async Task<WhiteboardLink> Open(
        string domainId,
        string roomName,
        Whiteboard whiteboard,
        WhiteboardLinkType whiteboardLinkType,
        bool sharePermanentAccess,
        UserRef openedBy
    )
    {
        // Looking up by domain, room and whiteboard key first means an existing link is reopened
        // rather than duplicated; ChangeState also overwrites its Type and can turn
        // SharePermanentAccess on.
        WhiteboardLink whiteboardLink = await Get(domainId, roomName, whiteboard.Key);
        if (whiteboardLink is not null)
            return await ChangeState(domainId, roomName, whiteboard.Key, true, sharePermanentAccess, whiteboardLinkType);

        // When no link exists yet, a new opened link is created with openedBy recorded as its
        // creator.
        return await Create(domainId, roomName, whiteboard.Key, sharePermanentAccess, whiteboardLinkType, openedBy);
    }

    public async Task Close(string domainId, string roomName, string whiteboardKey)
    {
        // Only IsOpened is set to false; ChangeState throws NotFoundException if the link does not
        // exist.
        await ChangeState(domainId, roomName, whiteboardKey, false);
    }

    public async Task Close(string domainId, params string[] roomNames)
    {
        // All room-bound links for the listed rooms are loaded once and used as a snapshot that is
        // not refreshed after each Close. Example: rooms ["a","b"] with links a/k1 opened, a/k2
        // closed and b/k3 closed lead to exactly one Close call, for a/k1.
        var links = await GetByRooms(domainId, roomNames);

        foreach (string roomName in roomNames)
        {
            bool isOpenedLinks = links.Where(w => w.RoomName == roomName).Any(w => w.IsOpened);
            if (!isOpenedLinks)
                continue;

            // Each opened link found in the snapshot is closed one by one through the single-link
            // Close.
            foreach (var link in links.Where(w => w.RoomName == roomName && w.IsOpened))
                await Close(domainId, roomName, link.WhiteboardKey);
        }
    }

    public async Task Delete(string domainId, string roomName, string whiteboardKey)
    {
        // Unlike Close, a missing link is not an error here: the method just returns.
        var whiteboardLink = await Get(domainId, roomName, whiteboardKey);
        if (whiteboardLink is null)
            return;

        await _whiteboardLinkRepository.DeleteAsync(whiteboardLink);
    }

    public async Task<WhiteboardLink> Get(string domainId, string roomName, string whiteboardKey)
    {
        // Gives null when nothing matches, which Open and Delete use to tell whether a link
        // exists.
        return await _whiteboardLinkRepository.GetAll().Where(
                                                  link => link.DomainId == domainId &&
                                                          link.RoomName == roomName &&
                                                          link.WhiteboardKey == whiteboardKey)
                                              .FirstOrDefaultAsync();
    }

    public async Task<WhiteboardLink> Get(string domainId, string whiteboardLinkKey)
    {
        // Finds a link by its own key within the domain, whatever room or whiteboard it belongs
        // to.
        return await _whiteboardLinkRepository.GetAll().Where(link => link.DomainId == domainId && link.Key == whiteboardLinkKey)
                                              .FirstOrDefaultAsync();
    }

    public async Task<WhiteboardLink> Get(string domainId, string whiteboardKey, WhiteboardLinkType whiteboardLinkType)
    {
        // Only roomless links of the given type match, because RoomName must be null.
        return await _whiteboardLinkRepository.GetAll()
                                              .Where(link => link.DomainId == domainId &&
                                                             link.RoomName == null &&
                                                             link.WhiteboardKey == whiteboardKey &&
                                                             link.Type == whiteboardLinkType)
                                              .FirstOrDefaultAsync();
    }

    public async Task<WhiteboardLink[]> GetByRooms(string domainId, params string[] rooms)
    {
        // The RoomName != null check keeps roomless links out; an empty rooms array gives an empty
        // result.
        return await _whiteboardLinkRepository.GetAll()
                                              .Where(link => link.DomainId == domainId && link.RoomName != null && rooms.Contains(link.RoomName))
                                              .ToArrayAsync();
    }

    public async Task<WhiteboardLink[]> GetByRooms(string domainId, string[] rooms, bool isOpened)
    {
        // Same filter as the overload above, narrowed to links whose IsOpened equals the given
        // value.
        return await _whiteboardLinkRepository.GetAll()
                                              .Where(link => link.DomainId == domainId
                                                             && link.RoomName != null
                                                             && rooms.Contains(link.RoomName)
                                                             && link.IsOpened == isOpened)
                                              .ToArrayAsync();
    }

    public async Task<WhiteboardLink[]> GetByWhiteboardKey(string domainId, string whiteboardKey)
    {
        // Returns every link of the whiteboard in the domain, both room-bound and roomless.
        return await _whiteboardLinkRepository.GetAll().Where(link => link.DomainId == domainId && link.WhiteboardKey == whiteboardKey)
                                              .ToArrayAsync();
    }

    private async Task<WhiteboardLink> ChangeState(
        string domainId,
        string roomName,
        string whiteboardKey,
        bool isOpened,
        bool sharePermanentAccess = false,
        WhiteboardLinkType? linkType = null
    )
    {
        // Each pair names a field and its new value; IsOpened is set on every call.
        var updateList = new List<KeyValuePair<Expression<Func<WhiteboardLink, object>>, object>>
        {
            new(x => x.IsOpened, isOpened)
        };

        // A false value leaves the stored flag untouched, so this path can turn permanent access
        // on but never off.
        if (sharePermanentAccess)
            updateList.Add(new KeyValuePair<Expression<Func<WhiteboardLink, object>>, object>(x => x.SharePermanentAccess, true));

        // With no link type, as when Close calls in, the stored Type is left unchanged.
        if (linkType is not null)
            updateList.Add(new KeyValuePair<Expression<Func<WhiteboardLink, object>>, object>(x => x.Type, linkType));

        // ReturnDocument.After makes the returned link carry the new values rather than those
        // before the update.
        WhiteboardLink updatedLink = await _whiteboardLinkRepository.FindOneAndUpdate(
            link => link.DomainId == domainId && link.RoomName == roomName && link.WhiteboardKey == whiteboardKey,
            updateList,
            new FindOneAndUpdateOptions<WhiteboardLink> {ReturnDocument = ReturnDocument.After}
        );

        // A null result means no link matched domain, room and whiteboard key, and this is
        // reported as NotFoundException.
        if (updatedLink is null)
            throw new NotFoundException($"Ссылка на доску {whiteboardKey} в комнате {domainId} в пространстве {roomName} не найдена");

        return updatedLink;
    }

    /// <summary>
    /// Size passed to WhiteboardsHelper.CreateKey for the key of every new link.
    /// </summary>
    private const int linkKeySize = 21;

    private readonly IExtendedRepository<WhiteboardLink> _whiteboardLinkRepository;
}
