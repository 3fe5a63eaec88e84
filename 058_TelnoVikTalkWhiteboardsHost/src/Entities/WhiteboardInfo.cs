/*
 * Declares the board summary sent to websocket members and a record that pairs a whiteboard with a
 * whiteboard link.
 */
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Host.Enums;

namespace TelnoVik.Talk.Whiteboards.Host.Entities;

/// <summary>
/// WhiteboardsBlockedEventConsumer builds this with a null Title and MessengerRoomId.
/// </summary>
public record WhiteboardBaseInfo(
    string BoardId,
    string Title,
    WhiteboardOpenMode Mode,
    string[] Permissions,
    string MessengerRoomId
);

public record WsWhiteboardWithLink(
    Whiteboard Whiteboard,
    WhiteboardLink WhiteboardLink
);
