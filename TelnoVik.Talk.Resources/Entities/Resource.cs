using TelnoVik.Talk.MongoDb.Extensions.Entities;

namespace TelnoVik.Talk.Resources.Entities;

/// <summary>
/// Common part of the stored resources; removal is soft (IsRemoved, RemovedDate, RemovedBy).
/// </summary>
public abstract record Resource : IResource, IDomainEntity, IRemovableEntity
{
    public string DomainId { get; init; }
    public string Key { get; init; }
    public string Title { get; init; }

    public ResourceUserRef CreatedBy { get; init; }
    public DateTime CreatedDate { get; init; }
    public ResourceUserRef? ModifiedBy { get; init; }
    public DateTime ModifiedDate { get; init; }

    public bool IsRemoved { get; init; }
    public DateTime? RemovedDate { get; init; }
    public ResourceUserRef? RemovedBy { get; init; }

    /// <summary>
    /// Users given access besides the creator.
    /// </summary>
    public string[] UserIds { get; init; } = [];

    public virtual bool IsAccessibleToUser(string userId) => CreatedBy.Id == userId || UserIds.Contains(userId);
}
