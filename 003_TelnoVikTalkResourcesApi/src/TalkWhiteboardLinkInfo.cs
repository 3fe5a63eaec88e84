/*
 * Whiteboard link record adding its creator, creation date, the current user's role as text,
 * public and blocked flags, and link access scope.
 */
using TelnoVik.Talk.Resources.Access.LinkAccess;
using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Resources.Api;

public record TalkWhiteboardLinkInfo : TalkResourceLinkInfo
{
    public required TalkUser CreatedBy { get; init; }
    public DateTime CreatedDate { get; init; }
    public required string CurrentUserRole { get; init; }
    public bool IsPublic { get; init; }
    public bool IsBlocked { get; init; }
    public ResourceLinkAccessScope LinkAccess { get; init; }
}
