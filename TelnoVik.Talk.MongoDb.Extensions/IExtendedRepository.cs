using System.Linq.Expressions;
using Backyard.Data;
using MongoDB.Driver;

namespace TelnoVik.Talk.MongoDb.Extensions;

/// <summary>
/// The Backyard repository with the MongoDB operations the services need besides whole-entity writes.
/// The Try* methods return false when nothing matched (or, for TryAdd, when the id already exists).
/// </summary>
public interface IExtendedRepository<T> : IRepository<T>
    where T : class, IHasPrimaryKey<string>
{
    Task<bool> TryAdd(T item, CancellationToken cancellationToken = default);

    Task<T?> GetById(string id);

    Task<IList<T>> GetByIds(IEnumerable<string> ids);

    Task<List<T>> Find(FilterDefinition<T> filter, FindOptions<T, T>? options = null);

    Task<long> Count(FilterDefinition<T> filter);

    Task<bool> TryUpdateOne<TField>(string id, Expression<Func<T, TField>> field, Func<TField> valueFactory, CancellationToken cancellationToken = default);

    Task<bool> TryUpdateOne(string id, UpdateDefinition<T> update, CancellationToken cancellationToken = default);

    Task<bool> TryUpdateOne(FilterDefinition<T> filter, UpdateDefinition<T> update, CancellationToken cancellationToken = default);

    Task<bool> TryUpdateMany(Expression<Func<T, bool>> filter, UpdateDefinition<T> update, CancellationToken cancellationToken = default);

    Task<bool> TryUpdateMany(FilterDefinition<T> filter, UpdateDefinition<T> update, CancellationToken cancellationToken = default);

    Task UpdateMany(FilterDefinition<T> filter, UpdateDefinition<T> update);

    /// <summary>
    /// Sets each listed field of the entity with this id.
    /// </summary>
    Task UpdateOne<TValue>(string id, IEnumerable<KeyValuePair<Expression<Func<T, TValue>>, TValue>> updates);

    /// <summary>
    /// Returns the document as it was before the update unless the options say otherwise; null when
    /// nothing matched and no upsert was asked for.
    /// </summary>
    Task<T> FindOneAndUpdate(FilterDefinition<T> filter, UpdateDefinition<T> update, IClientSessionHandle? session = null,
        FindOneAndUpdateOptions<T>? options = null);

    Task<T> FindOneAndUpdate<TValue>(Expression<Func<T, bool>> filter, IEnumerable<KeyValuePair<Expression<Func<T, TValue>>, TValue>> updates,
        FindOneAndUpdateOptions<T>? options = null);

    /// <summary>
    /// Replaces the entities by id in one bulk write.
    /// </summary>
    Task UpdateAll(IEnumerable<T> items);

    /// <summary>
    /// Replaces, or inserts, each entity at the document its filter matches, in one bulk write.
    /// </summary>
    Task UpsertAll(IEnumerable<(T Item, FilterDefinition<T> Filter)> items, CancellationToken cancellationToken = default);

    /// <summary>
    /// Updates the entity that find returns, or adds the one create builds when find returns null.
    /// </summary>
    Task<T> UpdateOrAdd(Func<IQueryable<T>, Task<T?>> find, Func<T, T> update, Func<T> create);

    IAggregateFluent<T> Aggregate();

    /// <summary>
    /// Merges the pipeline's output into this collection.
    /// </summary>
    Task Merge(IAggregateFluent<T> aggregate);
}
