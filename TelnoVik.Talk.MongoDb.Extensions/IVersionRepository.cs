using Backyard.Data;

namespace TelnoVik.Talk.MongoDb.Extensions;

/// <summary>
/// Whole-entity updates compare the stored Version with the entity's and bump it.
/// </summary>
public interface IVersionRepository<T> : IExtendedRepository<T>
    where T : class, IHasVersion<string>
{
    /// <summary>
    /// False when the stored version differs from the entity's (or the entity is gone); the entity
    /// then keeps the version it had.
    /// </summary>
    Task<bool> TryUpdate(T item, CancellationToken cancellationToken = default);
}
