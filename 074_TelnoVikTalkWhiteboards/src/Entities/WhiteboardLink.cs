/*
 * Stores a link to a board, with its room, key, type, creator and open state.
 */
using Backyard.Data;

using TelnoVik.Talk.Common.Attributes;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Whiteboards.Common.Models;

namespace TelnoVik.Talk.Whiteboards.Entities;

public record WhiteboardLink(
        string Id,
        string DomainId,
        string WhiteboardKey,
        string RoomName,
        string Key,
        bool SharePermanentAccess,
        WhiteboardLinkType Type,
        DateTime CreatedDate,
        UserRef CreatedBy,
        bool IsOpened)
    : IHasPrimaryKey<string>
{
    /// <summary>
    /// Fills every field with null or a default for BSON construction.
    /// </summary>
    [UsedAsBsonConstructor]
    private WhiteboardLink()
        : this(null!, null!, null!, null!, null!, false, default, default, null!, false)
    {
    }

    /// <summary>
    /// A link with a null or empty RoomName counts as permanent.
    /// </summary>
    public bool IsPermanent()
    {
        return string.IsNullOrEmpty(RoomName);
    }
}
