/*
 * Kinds of whiteboard link; numbering starts at 1, so 0 is unnamed.
 */
namespace TelnoVik.Talk.Whiteboards.Common.Models;

public enum WhiteboardLinkType
{
    View = 1,
    Edit,
    SilentView,
    SyncDisabled
}
