using System.Linq.Expressions;
using MongoDB.Driver;

#pragma warning disable CA1859

namespace Backyard.Data.MongoDb;

using Utilities;

/// <summary>
///   Provides a repository implementation for accessing and managing MongoDB documents of a specific type within a given
///   MongoDB context.
/// </summary>
/// <remarks>
///   Use this class to perform typical repository operations such as querying, inserting, updating, and deleting
///   documents in a MongoDB collection. The repository abstracts the underlying MongoDB collection and context,
///   simplifying data access logic. All operations use the type specified by <typeparamref name="T" />. For advanced
///   scenarios, derived classes can access the underlying collection through the <cref>Entities</cref>
///   property.
/// </remarks>
/// <typeparam name="T">
///   The type of document stored in the MongoDB collection. Must be a reference type with a string primary key
///   defined by <see cref="IHasPrimaryKey{TPrimaryKey}" />.
/// </typeparam>
/// <typeparam name="TDbContext">
///   The type of the MongoDB context used to access the database. Must be a class that implements
///   <see cref="IMongoContext" />.
/// </typeparam>
/// <param name="db">The MongoDB context instance used to access the underlying database. Cannot be null.</param>
public class MongoRepository<T, TDbContext>(TDbContext db) : IRepository<T>
    where T : class, IHasPrimaryKey<string>
    where TDbContext : class, IMongoContext
{
	/// <summary>
	/// Cached after first access; a concurrent first access may resolve the collection twice, which
	/// returns an equivalent handle.
	/// </summary>
	private IMongoCollection<T> _entities = null!;

	/// <summary>
	///   Gets the MongoDB collection representing the entities of type <cref>T</cref>.
	/// </summary>
	/// <remarks>
	///   The collection is resolved from the context on first access and cached afterwards.
	/// </remarks>
	protected IMongoCollection<T> Entities => _entities ??= db.GetCollection<T>();

	/// <inheritdoc />
	public Task AddAsync(T item, CancellationToken cancellationToken = default)
	{
		ArgumentNullException.ThrowIfNull(item);

		// Inserts are not wrapped in the retry policy, so a connection failure here surfaces
		// immediately.
		return Entities.InsertOneAsync(item, null, cancellationToken);
	}

	/// <inheritdoc />
	public Task AddAllAsync(IEnumerable<T> entities, CancellationToken cancellationToken = default)
	{
		ArgumentNullException.ThrowIfNull(entities);

		// Materialised once so a lazy sequence is not enumerated both by Any and by the insert.
		IList<T> entityList = entities as IList<T> ?? entities.ToList();

		// InsertManyAsync rejects an empty batch, so an empty input completes without a round
		// trip.
		return entityList.Any() ? Entities.InsertManyAsync(entityList, null, cancellationToken) : Task.CompletedTask;
	}

	/// <inheritdoc />
	public Task DeleteAsync(T item, CancellationToken cancellationToken = default)
	{
		ArgumentNullException.ThrowIfNull(item);

		// Matching is by Id only; deleting an item whose Id is not stored completes without error.
		return Entities.RunWithRetryAsync(e => e.DeleteOneAsync(x => x.Id == item.Id, cancellationToken));
	}

	/// <inheritdoc />
	public async Task DeleteAllAsync(IEnumerable<T> items, CancellationToken cancellationToken = default)
	{
		// Deletes run one at a time, each with its own retry; a failure leaves earlier deletes
		// applied.
		foreach (T item in items)
		{
			await DeleteAsync(item, cancellationToken).ConfigureAwait(false);
		}
	}

	/// <inheritdoc />
	public Task DeleteAllAsync(Expression<Func<T, bool>> filter, CancellationToken cancellationToken = default)
	{
		return Entities.RunWithRetryAsync(e => e.DeleteManyAsync(filter, cancellationToken));
	}

	/// <inheritdoc />
	public Task DeleteAllAsync<TU>(Expression<Func<TU, bool>> filter, CancellationToken cancellationToken = default)
		where TU : T
	{
		// OfType adds a discriminator filter, so only documents stored as TU or its subtypes are
		// deleted.
		return Entities.RunWithRetryAsync(e => e.OfType<TU>().DeleteManyAsync(filter, cancellationToken));
	}

	/// <inheritdoc />
	public IQueryable<T> GetAll() => new MongoQueryableDecorator<T>(Entities.AsQueryable());

	/// <inheritdoc />
	public Task UpdateAsync(T item, CancellationToken cancellationToken = default)
	{
		ArgumentNullException.ThrowIfNull(item);

		// Replaces the whole document by Id without upsert, so an unknown Id changes nothing.
		return Entities.RunWithRetryAsync(e => e.ReplaceOneAsync(x => x.Id == item.Id, item, cancellationToken: cancellationToken));
	}

	/// <inheritdoc />
	public async Task UpdateAllAsync(IEnumerable<T> items, CancellationToken cancellationToken = default)
	{
		foreach (T item in items)
		{
			await UpdateAsync(item, cancellationToken).ConfigureAwait(false);
		}
	}
}
