/*
 * An asynchronous index update step; the builder registers one per entity type.
 */
namespace Backyard.Data.MongoDb;

internal interface IIndexInitializer
{
    Task UpdateIndexesAsync(CancellationToken cancellationToken = default);
}
