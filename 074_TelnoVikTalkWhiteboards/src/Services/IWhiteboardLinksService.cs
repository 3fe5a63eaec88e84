/*
 * Manages links between boards and rooms in a domain. Create works with or without a room, and
 * with a room it also takes a permanent-access flag. Get finds one link by room and board, by link
 * key, or by board and link type; null means no match. GetByRooms returns the links of several
 * rooms, optionally filtered by whether they are opened. Open may return null, and Close works for
 * one board in a room or for whole rooms.
 */
using System.Threading.Tasks;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Services;

public interface IWhiteboardLinksService
{
    Task<WhiteboardLink> Create(string domainId, string roomName, string whiteboardKey, bool sharePermanentAccess, WhiteboardLinkType whiteboardLinkType, UserRef createdBy);
    Task<WhiteboardLink> Create(string domainId, string whiteboardKey, WhiteboardLinkType whiteboardLinkType, UserRef createdBy);
    Task Delete(string domainId, string roomName, string whiteboardKey);
    Task<WhiteboardLink?> Get(string domainId, string roomName, string whiteboardKey);
    Task<WhiteboardLink?> Get(string domainId, string whiteboardLinkKey);
    Task<WhiteboardLink?> Get(string domainId, string whiteboardKey, WhiteboardLinkType whiteboardLinkType);
    Task<WhiteboardLink[]> GetByRooms(string domainId, params string[] rooms);
    Task<WhiteboardLink[]> GetByRooms(string domainId, string[] rooms, bool isOpened);
    Task<WhiteboardLink[]> GetByWhiteboardKey(string domainId, string whiteboardKey);
    Task<WhiteboardLink?> Open(string domainId, string roomName, Whiteboard whiteboard, WhiteboardLinkType whiteboardLinkType, bool sharePermanentAccess, UserRef openedBy);
    Task Close(string domainId, string roomName, string whiteboardKey);
    Task Close(string domainId, params string[] roomNames);
}
