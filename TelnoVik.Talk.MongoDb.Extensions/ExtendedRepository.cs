/*
 * Extends the Backyard MongoDB repository with driver-level operations on the entity collection:
 * filtered finds and counts, partial and bulk updates, inserts that tolerate a duplicate key, and
 * aggregation merges. Every method works on the base class's Entities collection, and id-based
 * calls go through ById, an equality filter on Id. The Try* forms report whether any document
 * matched rather than whether anything changed.
 */
using System.Linq.Expressions;
using Backyard.Data;
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;
using MongoDB.Driver;

namespace TelnoVik.Talk.MongoDb.Extensions;

/// <summary>
/// Builds its own context from the configuration it is given, so the configuration's context type
/// selects the database.
/// </summary>
public class ExtendedRepository<T> : MongoRepository<T, IMongoContext>, IExtendedRepository<T>
    where T : class, IHasPrimaryKey<string>
{
    /// <summary>
    /// Builds a context of its own from the client factory and configuration, so each repository
    /// created this way holds a separate context object.
    /// </summary>
    public ExtendedRepository(IMongoClientFactory clientFactory, IMongoDbContextConfiguration<MongoContext> configuration)
        : base(new MongoContext(clientFactory, configuration))
    {
    }

    /// <summary>
    /// Lets subclasses pass an existing context, as CoreExtendedRepository does with the registered
    /// MongoContext.
    /// </summary>
    protected ExtendedRepository(IMongoContext db)
        : base(db)
    {
    }

    public async Task<bool> TryAdd(T item, CancellationToken cancellationToken = default)
    {
        try
        {
            await AddAsync(item, cancellationToken);
            return true;
        }
        catch (MongoWriteException e) when (e.WriteError.Category == ServerErrorCategory.DuplicateKey)
        {
            // Only a duplicate-key write error becomes false; any other failure, including other
            // kinds of write error, propagates.
            return false;
        }
    }

    public async Task<T?> GetById(string id) => await Entities.Find(ById(id)).FirstOrDefaultAsync();

    /// <summary>
    /// Ids with no stored document are simply absent from the result, so its count can be lower
    /// than the number of ids given.
    /// </summary>
    public async Task<IList<T>> GetByIds(IEnumerable<string> ids) =>
        await Entities.Find(Builders<T>.Filter.In(x => x.Id, ids)).ToListAsync();

    public async Task<List<T>> Find(FilterDefinition<T> filter, FindOptions<T, T>? options = null)
    {
        using var cursor = await Entities.FindAsync(filter, options);
        return await cursor.ToListAsync();
    }

    public Task<long> Count(FilterDefinition<T> filter) => Entities.CountDocumentsAsync(filter);

    /// <summary>
    /// The value factory runs once, when this method is called and before the update is sent.
    /// </summary>
    public Task<bool> TryUpdateOne<TField>(string id, Expression<Func<T, TField>> field, Func<TField> valueFactory,
        CancellationToken cancellationToken = default) =>
        TryUpdateOne(ById(id), Builders<T>.Update.Set(field, valueFactory()), cancellationToken);

    public Task<bool> TryUpdateOne(string id, UpdateDefinition<T> update, CancellationToken cancellationToken = default) =>
        TryUpdateOne(ById(id), update, cancellationToken);

    /// <summary>
    /// MatchedCount, not ModifiedCount, decides the result: a document that matched but already
    /// held the new value still gives true.
    /// </summary>
    public async Task<bool> TryUpdateOne(FilterDefinition<T> filter, UpdateDefinition<T> update, CancellationToken cancellationToken = default) =>
        (await Entities.UpdateOneAsync(filter, update, cancellationToken: cancellationToken)).MatchedCount > 0;

    public Task<bool> TryUpdateMany(Expression<Func<T, bool>> filter, UpdateDefinition<T> update, CancellationToken cancellationToken = default) =>
        TryUpdateMany(Builders<T>.Filter.Where(filter), update, cancellationToken);

    public async Task<bool> TryUpdateMany(FilterDefinition<T> filter, UpdateDefinition<T> update, CancellationToken cancellationToken = default) =>
        (await Entities.UpdateManyAsync(filter, update, cancellationToken: cancellationToken)).MatchedCount > 0;

    public Task UpdateMany(FilterDefinition<T> filter, UpdateDefinition<T> update) => Entities.UpdateManyAsync(filter, update);

    public Task UpdateOne<TValue>(string id, IEnumerable<KeyValuePair<Expression<Func<T, TValue>>, TValue>> updates) =>
        Entities.UpdateOneAsync(ById(id), ToUpdate(updates));

    /// <summary>
    /// A null session sends the call without a session; a given session runs it inside that
    /// session.
    /// </summary>
    public Task<T> FindOneAndUpdate(FilterDefinition<T> filter, UpdateDefinition<T> update, IClientSessionHandle? session = null,
        FindOneAndUpdateOptions<T>? options = null) =>
        session == null
            ? Entities.FindOneAndUpdateAsync(filter, update, options)
            : Entities.FindOneAndUpdateAsync(session, filter, update, options);

    public Task<T> FindOneAndUpdate<TValue>(Expression<Func<T, bool>> filter, IEnumerable<KeyValuePair<Expression<Func<T, TValue>>, TValue>> updates,
        FindOneAndUpdateOptions<T>? options = null) =>
        Entities.FindOneAndUpdateAsync(filter, ToUpdate(updates), options);

    public async Task UpdateAll(IEnumerable<T> items)
    {
        var models = items.Select(item => new ReplaceOneModel<T>(ById(item.Id), item)).ToList();
        // BulkWriteAsync rejects an empty batch, so empty input returns without contacting the
        // server.
        if (models.Count > 0)
            await Entities.BulkWriteAsync(models);
    }

    public async Task UpsertAll(IEnumerable<(T Item, FilterDefinition<T> Filter)> items, CancellationToken cancellationToken = default)
    {
        // IsUpsert makes a filter that matches nothing insert the item instead of skipping it.
        var models = items.Select(x => new ReplaceOneModel<T>(x.Filter, x.Item) { IsUpsert = true }).ToList();
        if (models.Count > 0)
            await Entities.BulkWriteAsync(models, cancellationToken: cancellationToken);
    }

    public async Task<T> UpdateOrAdd(Func<IQueryable<T>, Task<T?>> find, Func<T, T> update, Func<T> create)
    {
        // find receives the queryable from GetAll and picks the entity; the object update returns,
        // not the found one, is what gets saved and returned.
        var existing = await find(GetAll());
        if (existing != null)
        {
            var updated = update(existing);
            await UpdateAsync(updated);
            return updated;
        }

        var created = create();
        await AddAsync(created);
        return created;
    }

    public IAggregateFluent<T> Aggregate() => Entities.Aggregate();

    public async Task Merge(IAggregateFluent<T> aggregate)
    {
        // The returned cursor reads the whole collection back, so it is closed unread.
        using var _ = await aggregate.MergeAsync(Entities);
    }

    private static FilterDefinition<T> ById(string id) => Builders<T>.Filter.Eq(x => x.Id, id);

    /// <summary>
    /// Each pair becomes one Set, and Combine joins them into a single update. Example: the pairs
    /// (Title, "a") and (Key, "b") give one update that sets both fields.
    /// </summary>
    private static UpdateDefinition<T> ToUpdate<TValue>(IEnumerable<KeyValuePair<Expression<Func<T, TValue>>, TValue>> updates) =>
        Builders<T>.Update.Combine(updates.Select(x => Builders<T>.Update.Set(x.Key, x.Value)));
}
