namespace TelnoVik.Talk.MongoDb.Extensions.Entities;

/// <summary>
/// A soft-deleted entity: removal sets IsRemoved and the record stays stored.
/// </summary>
public interface IRemovableEntity
{
    bool IsRemoved { get; }
}
