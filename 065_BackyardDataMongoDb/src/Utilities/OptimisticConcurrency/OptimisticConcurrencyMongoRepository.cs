using System.Collections;
using System.Linq.Expressions;
using System.Reflection;
using MongoDB.Bson;
using MongoDB.Driver;

namespace Backyard.Data.MongoDb.Utilities.OptimisticConcurrency;

/// <summary>
/// Repository whose replace and delete filter on both Id and the stored row version, so writes
/// based on a stale copy fail instead of overwriting.
/// </summary>
public class OptimisticConcurrencyMongoRepository<T, TDbContext> : IRepository<T>
    where T : class, IHasPrimaryKey<string>
    where TDbContext : class, IMongoContext
{
    private readonly string _rowVersionPropName;
    private IMongoCollection<T>? _entities;
    private readonly TDbContext _db;

    public OptimisticConcurrencyMongoRepository(
        TDbContext db,
        Expression<Func<T, long?>> getRowVersionProperty)
    {
        if (getRowVersionProperty == null)
        {
            ArgumentNullException.ThrowIfNull(getRowVersionProperty);
        }
        
        _db = db;
        // The property name is resolved once here; an expression that is not a property access
        // fails at construction.
        _rowVersionPropName = getRowVersionProperty.GetExtractedPropertyName<T>();
    }

    /// <summary>
    /// The collection is fetched lazily on first use and cached; concurrent first calls may each
    /// fetch it, with the last assignment kept.
    /// </summary>
    protected IMongoCollection<T> Entities => _entities ?? (_entities = _db.GetCollection<T>());

    /// <summary>
    /// Performs filtering by given filter expression using aggregation
    /// </summary>
    /// <returns>Filtered data</returns>
    public IQueryable<T> GetAll()
    {
        return new MongoQueryableDecorator<T>(Entities.AsQueryable());
    }

    /// <summary>
    /// Adds single item to the database
    /// </summary>
    /// <param name="item">Item to be added</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/> instance</param>
    /// <exception cref="ArgumentNullException">Thrown if input value is <c>null</c>.</exception>
    public Task AddAsync(T item, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(item);
        return Entities.InsertOneAsync(item, cancellationToken: cancellationToken);
    }

    /// <summary>
    /// Adds provided entities to the database.
    /// </summary>
    /// <param name="entities">Entities that should be added to the database.</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/> instance</param>
    /// <exception cref="ArgumentNullException">Thrown if collection is <c>null</c>.</exception>
    public Task AddAllAsync(IEnumerable<T> entities, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(entities);
        
        // Materializes the sequence once so it is not enumerated twice; an empty input skips the
        // insert, which the driver would otherwise reject.
        var itemsList = entities as IList<T> ?? entities.ToList();
        return itemsList.Any()
            ? Entities.InsertManyAsync(itemsList, cancellationToken: cancellationToken)
            : Task.CompletedTask;
    }

    /// <summary>
    /// Performs item update in the database using <c>ReplaceOne</c> method with DB-level optimistic concurrency checking.
    ///
    /// If no matching database entries were found - concurrency exception will be thrown. 
    /// </summary>
    /// <param name="item">Item to be updated</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/> instance</param>
    /// <example>
    /// Scenario when this optimistic concurrency update approach fails:
    /// - item is fetched from DB;
    /// - item version (ETag) is incremented on the item instance, that was fetched from DB and passed by reference into this method
    /// This method then first replaces the value of the local version by the version from DB (the one that was fetched) in the replacement expression.
    /// Then if the version has not been changed in the "low" level document collection -> the document gets replaced.
    /// If it has been altered (either by the same thread or another on the same service or on other instance of the same service) -
        /// a optimistic concurrency exception is thrown.   
    /// </example>
    /// <exception cref="ArgumentNullException">Thrown if input value is <c>null</c>.</exception>
    public async Task UpdateAsync(T item, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(item);

        var param = Expression.Parameter(typeof(T), "x");
        // Id is read off the item instance when the filter is evaluated, not copied now.
        var filterById = Expression.Lambda<Func<T, bool>>(
            Expression.Equal(
                Expression.Property(param, typeof(IHasPrimaryKey<string>).GetProperty(nameof(IHasPrimaryKey<string>.Id))!),
                Expression.Property(Expression.Constant(item), typeof(IHasPrimaryKey<string>).GetProperty(nameof(IHasPrimaryKey<string>.Id))!)),
            param);

        // A missing or null version reads as 0, which the filter also matches against a null
        // stored value.
        var localVersion = GetItemVersion(item);
        // The version is bumped before the replace so the stored document carries the new version;
        // e.g. local 4 sends version 5 but filters on 4.
        SetItemVersion(item, localVersion + 1);
        var filter = ExpressionExtensions.CompareParamAndValue<T>(_rowVersionPropName, localVersion).AndAlso(filterById);

        ReplaceOneResult result;
        try
        {
            result = await Replace(filter, item, cancellationToken);
        }
        catch (Exception)
        {
            // The increment is undone on failure so the caller's instance still holds the version
            // it was loaded with and can be retried.
            SetItemVersion(item, localVersion);
            throw;
        }

        // Zero matches covers both a changed version and a missing document; the message cannot
        // tell which.
        if (result.MatchedCount == 0)
        {
            SetItemVersion(item, localVersion);
            throw new MongoDbUpdateConcurrencyException(
                $"Item of type {item.GetType().Name} with id {item.Id} was found, " +
                $"but could not be updated due to RowVersion inconsistency. " +
                $"Locally we had version {localVersion} when tried to update it.");
        }
    }

    /// <summary>
    /// Performs item deletion in the database using <c>deleteOne</c> method with DB-level optimistic concurrency checking.
    ///
    /// If no matching database entries were found - concurrency exception will be thrown. 
    /// </summary>
    /// <param name="item">Item to be deleted</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/> instance</param>
    /// <exception cref="ArgumentNullException">Thrown if input value is <c>null</c>.</exception>
    /// <exception cref="MongoDbConcurrencyException">Thrown if item was removed from DB.</exception>
    public async Task DeleteAsync(T item, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(item);

        var param = Expression.Parameter(typeof(T), "x");
        var filterById = Expression.Lambda<Func<T, bool>>(
            Expression.Equal(
                Expression.Property(param, typeof(IHasPrimaryKey<string>).GetProperty(nameof(IHasPrimaryKey<string>.Id))!),
                Expression.Property(Expression.Constant(item), typeof(IHasPrimaryKey<string>).GetProperty(nameof(IHasPrimaryKey<string>.Id))!)),
            param);
        
        // Delete leaves the item's version untouched and only filters on it.
        var localVersion = GetItemVersion(item);
        var filter = ExpressionExtensions.CompareParamAndValue<T>(_rowVersionPropName, localVersion).AndAlso(filterById);
        
        var result = await Delete(filter, cancellationToken);
        // Zero deleted means the version changed or the document is already gone.
        if (result.DeletedCount == 0)
        {
            throw new MongoDbDeleteConcurrencyException(
                $"Item with id {item.Id} was found, " +
                $"but could not be deleted due to RowVersion inconsistency. " +
                $"Locally we had version {localVersion} when tried to update it.");
        }
    }

    /// <summary>
    /// Deletes provided collection of items by iterating over the items and calling <see cref="DeleteAsync"/> for each of them.
    /// </summary>
    /// <param name="items">Collection of documents that should be deleted.</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/> instance</param>
    public async Task DeleteAllAsync(IEnumerable<T> items, CancellationToken cancellationToken = default)
    {
        // Items are deleted one at a time in order; the first conflict throws and leaves later
        // items in place.
        foreach (var item in items)
        {
            await DeleteAsync(item, cancellationToken);
        }
    }

    /// <summary>
    /// Deletes documents by provided filter expression.
    /// </summary>
    /// <param name="filter">Filter expression.</param>
    /// <param name="cancellationToken"><see cref="CancellationToken"/> instance</param>
    public Task DeleteAllAsync(Expression<Func<T, bool>> filter, CancellationToken cancellationToken = default)
    {
        // Deletes by filter with no version check.
        return MongoRetryPolicy.RunWithRetryAsync<T, DeleteResult>(
            Entities,
            collection => collection.DeleteManyAsync(filter, cancellationToken));
    }

    private Task<ReplaceOneResult> Replace(Expression<Func<T, bool>> filter, T item, CancellationToken cancellationToken)
    {
        return MongoRetryPolicy.RunWithRetryAsync<T, ReplaceOneResult>(
            Entities,
            collection => Entities.ReplaceOneAsync(filter, item, cancellationToken: cancellationToken));
    }

    private Task<DeleteResult> Delete(Expression<Func<T, bool>> filter, CancellationToken cancellationToken)
    {
        return MongoRetryPolicy.RunWithRetryAsync<T, DeleteResult>(
            Entities,
            collection => collection.DeleteOneAsync(filter, cancellationToken));
    }
    
    private long GetItemVersion(T item)
    {
        // Reads through the runtime type, so a derived type's property of that name is used; if
        // absent the version is 0.
        return (long?)item.GetType().GetProperty(_rowVersionPropName)?.GetValue(item) ?? 0;
    }
    
    private void SetItemVersion(T item, long itemVersion)
    {
        // If the runtime type has no such property the call does nothing.
        item.GetType().GetProperty(_rowVersionPropName)?.SetValue(item, itemVersion);
    }
}
