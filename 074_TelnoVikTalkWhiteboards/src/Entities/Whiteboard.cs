using Backyard.Data;
using Backyard.Data.Extensions;

using JetBrains.Annotations;

using MongoDB.Bson.Serialization.Attributes;

using TelnoVik.Talk.Resources.Access.LinkAccess;
using TelnoVik.Talk.Resources.Entities;
using TelnoVik.Talk.Whiteboards.Permissions;

namespace TelnoVik.Talk.Whiteboards.Entities;

public record Whiteboard : Resource, IHasPrimaryKey<string>, IResourceLinkAccessible
{
    public Whiteboard()
    {
        Id = string.Empty;
        // New boards start their pruning clock at creation time, in UTC.
        LastPruningDate = DateTime.UtcNow;
    }

    public string Id { get; init; }

    public WhiteboardImportInfo? ImportInfo { get; init; }
    public DateTime? LastActivityDate { get; init; }
    public DateTime LastPruningDate { get; init; }

    public ResourceLinkAccess? LinkAccess { get; init; }

    public bool IsBlocked { get; init; }

    public bool SyncDisabled { get; init; }

    [BsonIgnore]
    public bool IsActive => !IsBlocked;

    /// <summary>
    /// Access goes to the creator, to listed users, and to any other user only while link access
    /// is shared (its scope is Domain or Global).
    /// </summary>
    public override bool IsAccessibleToUser(string userId) => CreatedBy.Id == userId || LinkAccess is {Scope: not ResourceLinkAccessScope.None} || UserIds.Contains(userId);
}
