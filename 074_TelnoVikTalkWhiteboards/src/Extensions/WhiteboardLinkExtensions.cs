/*
 * Converts a board link into the forms other code consumes: a lowercase role id chosen by link
 * type, and a resource reference that joins the link's room to the board's domain, key and title.
 */
using TelnoVik.Talk.Resources;
using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Entities;
using static TelnoVik.Talk.Whiteboards.Permissions.Roles;

namespace TelnoVik.Talk.Whiteboards.Extensions;

public static class WhiteboardLinkExtensions
{
    public static string ToRole(this WhiteboardLink whiteboardLink)
    {
        // Edit maps to the editor role id, View and SilentView to the viewer role id, in lower
        // case. Any other link type throws.
        return whiteboardLink.Type switch
               {
                   WhiteboardLinkType.Edit => Editor.RoleId.ToLowerInvariant(),
                   WhiteboardLinkType.View
                   or WhiteboardLinkType.SilentView => Viewer.RoleId.ToLowerInvariant(),

                   _ => throw new ArgumentOutOfRangeException(nameof(whiteboardLink.Type))
               };
    }

    /// <summary>
    /// Board-level fields come from the whiteboard argument, not the link. The extra props
    /// dictionary carries the link key, whether the link is opened and whether the board is
    /// blocked, under those string names.
    /// </summary>
    public static ResourceRef ToResourceRef(this WhiteboardLink whiteboardLink, Whiteboard whiteboard)
    {
        return new()
               {
                   DomainId = whiteboard.DomainId,
                   RoomName = whiteboardLink.RoomName,
                   ResourceKey = whiteboard.Key,
                   ResourceTitle = whiteboard.Title,
                   ResourceAdditionalProps = new()
                                             {
                                                     { "LinkKey", whiteboardLink.Key },
                                                     { "IsOpened", whiteboardLink.IsOpened },
                                                     { "IsBlocked", whiteboard.IsBlocked }
                                             },
               };
    }
}
