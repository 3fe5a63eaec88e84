/*
 * Optimistic-concurrency repository: TryUpdate replaces an entity only where both its id and its
 * prior Version match the stored document, and UpdateAsync turns a mismatch into an exception.
 */
using Backyard.Data;
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;
using Backyard.Data.MongoDb.Utilities.OptimisticConcurrency;
using MongoDB.Driver;

namespace TelnoVik.Talk.MongoDb.Extensions;

public class VersionRepository<T>(IMongoClientFactory clientFactory, IMongoDbContextConfiguration<MongoContext> configuration)
    : ExtendedRepository<T>(clientFactory, configuration), IVersionRepository<T>
    where T : class, IHasVersion<string>
{
    public async Task<bool> TryUpdate(T item, CancellationToken cancellationToken = default)
    {
        // The old version builds the filter and is restored when the write fails or matches
        // nothing. Example: an entity at version 3 is written as 4, but only where the stored
        // version is 3.
        var version = item.Version;
        item.Version = version + 1;
        var versionFilter = Builders<T>.Filter.Eq(x => x.Version, version);
        // A zero version is a default value, which the Backyard conventions leave unstored.
        if (version == 0)
            versionFilter |= Builders<T>.Filter.Exists(x => x.Version, false);
        var filter = Builders<T>.Filter.Eq(x => x.Id, item.Id) & versionFilter;
        try
        {
            if ((await Entities.ReplaceOneAsync(filter, item, cancellationToken: cancellationToken)).MatchedCount > 0)
                return true;
        }
        catch
        {
            // Restored before rethrowing so that a failed write leaves the entity's version as it
            // was.
            item.Version = version;
            throw;
        }

        item.Version = version;
        return false;
    }

    /// <summary>
    /// Throws MongoDbUpdateConcurrencyException where TryUpdate returns false.
    /// </summary>
    public new async Task UpdateAsync(T item, CancellationToken cancellationToken = default)
    {
        if (!await TryUpdate(item, cancellationToken))
            throw new MongoDbUpdateConcurrencyException(
                $"Item of type {item.GetType().Name} with id {item.Id} could not be updated: version {item.Version} is not the stored one.");
    }
}
