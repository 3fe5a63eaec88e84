/*
 * Brings the MongoDB indexes of one entity's collection in line with the index models declared in
 * its class map. The public UpdateIndexesAsync first names any unnamed model from its rendered
 * keys. If configured, it then drops server indexes that match no model name. Last, it creates
 * each model, dropping and recreating an index when the server reports a conflicting definition.
 * The collection handle is fetched once from the context and reused by every step.
 */
using Backyard.Data.MongoDb.Utilities;
using MongoDB.Bson;
using MongoDB.Driver;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;

namespace Backyard.Data.MongoDb;

internal class IndexInitializer<TEntity, TDbContext>(
    TDbContext                                             db
  , IOptions<MongoDbModuleConfiguration>                   configuration
  , ILogger<IndexInitializer<TEntity, TDbContext>>? logger = null
) : IIndexInitializer where TEntity : class, IHasPrimaryKey<string> where TDbContext : class, IMongoContext
{
    private const int                                         IndexOptionsConflict = 85;
    private const int                                         IndexKeySpecsConflict = 86;
    private const string                                      IdIndexName = "_id_";
    private const string                                      IndexNameField = "name";
    private const string                                      IndexKeyField = "key";

    private readonly TDbContext                               _db = db;
    /// <summary>
    /// A missing logger falls back to a no-op instance, so the logging calls below need no null
    /// checks.
    /// </summary>
    private readonly ILogger<IndexInitializer<TEntity, TDbContext>>  _logger = logger ?? NullLogger<IndexInitializer<TEntity, TDbContext>>.Instance;
    private readonly MongoDbModuleConfiguration               _configuration = configuration.Value;

    private IMongoCollection<TEntity>?                        _entities;

    /// <summary>
    /// The collection is resolved on first use and cached for all later index operations.
    /// </summary>
    protected IMongoCollection<TEntity>                       Entities => _entities ??= _db.GetCollection<TEntity>();

    public async Task UpdateIndexesAsync(CancellationToken cancellationToken = default)
    {
        MongoClassMap<TEntity> classMap = Utilities.MongoUtils.GetMongoClassMap<TEntity>();

        List<CreateIndexModel<TEntity>> indexModels = classMap.IndexModels.ToList();

        // With no declared models the method returns before the removal step, so extra server
        // indexes stay even when RemoveExtraIndices is set.
        if (indexModels.Count == 0)
            return;

        // Names must be set before removal, because removal matches server indexes by name alone.
        foreach (CreateIndexModel<TEntity> indexModel in indexModels.Where(x => string.IsNullOrWhiteSpace(x.Options.Name)))
        {
            if (string.IsNullOrEmpty(indexModel.Options.Name))
                indexModel.Options.Name = GenerateName(indexModel, Entities);
        }

        // Removal runs before creation, so it only sees indexes already on the server.
        if (_configuration.RemoveExtraIndices)
            await RemoveExtraIndexesAsync(indexModels, cancellationToken).ConfigureAwait(false);

        await UpdateIndexesAsync(indexModels, cancellationToken).ConfigureAwait(false);
    }

    private async Task UpdateIndexesAsync(IEnumerable<CreateIndexModel<TEntity>> indexModels, CancellationToken token)
    {
        foreach (CreateIndexModel<TEntity> indexModel in indexModels)
        {
            try
            {
                await Entities.Indexes.CreateOneAsync(indexModel, cancellationToken: token).ConfigureAwait(false);

                LoggerMessageDefinitions.IndexCreated(_logger, indexModel.Options.Name);
            }
            catch (MongoCommandException exception)
            {
                // Any other command error is rethrown, and the remaining models are not processed.
                if (exception.Code is not (IndexKeySpecsConflict or IndexOptionsConflict))
                    throw;

                // On IndexOptionsConflict the same keys already exist, possibly under another
                // name, so that index is looked up by its keys, with the model's name as fallback.
                // On IndexKeySpecsConflict the name is taken by different keys, so the index with
                // that name is dropped.
                string indexName = exception.Code == IndexOptionsConflict ? await FindIndexNameByKeysAsync(indexModel, token).ConfigureAwait(false) ?? indexModel.Options.Name : indexModel.Options.Name;
                await Entities.Indexes.DropOneAsync(indexName, token).ConfigureAwait(false);
                await Entities.Indexes.CreateOneAsync(indexModel, cancellationToken: token).ConfigureAwait(false);

                LoggerMessageDefinitions.IndexUpdated(_logger, indexModel.Options.Name);
            }
        }
    }

    private async Task<string?> FindIndexNameByKeysAsync(CreateIndexModel<TEntity> indexModel, CancellationToken token)
    {
        BsonDocument keys = indexModel.Keys.Render(new RenderArgs<TEntity>(Entities.DocumentSerializer, Entities.Settings.SerializerRegistry));
        List<BsonDocument> indexes = await (await Entities.Indexes.ListAsync(token).ConfigureAwait(false)).ToListAsync(token).ConfigureAwait(false);
        // Returns null when no listed index has a key document equal to the rendered keys.
        return indexes.FirstOrDefault(x => x.Contains(IndexKeyField) && x.GetValue(IndexKeyField).Equals(keys))?.GetValue(IndexNameField).AsString;
    }

    private async Task RemoveExtraIndexesAsync(IEnumerable<CreateIndexModel<TEntity>> indexModels, CancellationToken token)
    {
        // The built-in _id_ index is always kept; Except also collapses duplicate names.
        IEnumerable<string> extraIndices = (await (await Entities.Indexes.ListAsync(token).ConfigureAwait(false)).ToListAsync(token).ConfigureAwait(false)).Select(x => x.GetValue(IndexNameField).AsString).Where(x => x != IdIndexName).Except(indexModels.Select(x => x.Options.Name));

        int removed = 0;

        foreach (string extraIndexName in extraIndices)
        {
            await Entities.Indexes.DropOneAsync(extraIndexName, token).ConfigureAwait(false);
            removed += 1;
            LoggerMessageDefinitions.IndexRemoved(_logger, extraIndexName);
        }

        // The total is logged even when nothing was removed.
        LoggerMessageDefinitions.IndexesRemoved(_logger, removed);
    }

    private static string GenerateName(CreateIndexModel<TEntity> indexModel, IMongoCollection<TEntity> collection)
    {
        BsonDocument bsonDocument = indexModel.Keys.Render(new RenderArgs<TEntity>(collection.DocumentSerializer, collection.Settings.SerializerRegistry));

        // Each key element becomes name_value, for example keys rendered as { Name: 1, Age: -1 }
        // give "Name_1_Age_-1".
        return string.Join('_', bsonDocument.Elements.Select(x => $"{x.Name}_{x.Value}"));
    }
}
