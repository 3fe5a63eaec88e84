using TelnoVik.Talk.Resources;
using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Entities;
using static TelnoVik.Talk.Whiteboards.Permissions.Roles;

namespace TelnoVik.Talk.Whiteboards.Extensions;

public static class WhiteboardLinkExtensions
{
    public static string ToRole(this WhiteboardLink whiteboardLink)
    {
        // Edit, View and SilentView all map to the editor role id in lower case. Any other link
        // type throws.
        return whiteboardLink.Type switch
               {
                   WhiteboardLinkType.Edit
                   or WhiteboardLinkType.View
                   or WhiteboardLinkType.SilentView => Editor.RoleId.ToLowerInvariant(),

                   _ => throw new ArgumentOutOfRangeException(nameof(whiteboardLink.Type))
               };
    }

    /// <summary>
    /// Link key, opened flag and block flag go into the extra properties so that a consumer can see
    /// them next to the board identity.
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
