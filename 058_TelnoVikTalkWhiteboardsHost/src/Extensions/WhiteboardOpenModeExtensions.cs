/*
 * Maps a whiteboard link type to the open mode given to a client: View, Edit and SilentView map
 * one to one, and any other value throws ArgumentOutOfRangeException.
 */
using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Host.Enums;

namespace TelnoVik.Talk.Whiteboards.Host.Extensions;

internal static class WhiteboardOpenModeExtensions
{
    /// <summary>
    /// No link type maps to WhiteboardOpenMode.SyncDisabled, so this method never returns that
    /// mode.
    /// </summary>
    internal static WhiteboardOpenMode ToOpenMode(this WhiteboardLinkType linkType) => linkType switch
    {
        WhiteboardLinkType.View => WhiteboardOpenMode.View,
        WhiteboardLinkType.Edit => WhiteboardOpenMode.Edit,
        WhiteboardLinkType.SilentView => WhiteboardOpenMode.SilentView,
        _ => throw new ArgumentOutOfRangeException(nameof(linkType), linkType, null),
    };
}
