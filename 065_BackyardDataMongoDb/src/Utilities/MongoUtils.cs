using System.Linq.Expressions;
using MongoDB.Bson.Serialization;
using MongoDB.Driver;

#pragma warning disable IDE0040

namespace Backyard.Data.MongoDb.Utilities;

using Backyard.Extensions;

/// <summary>
///   Provides utility methods for working with MongoDB collections and entity mapping within an application context.
/// </summary>
/// <remarks>
///   The MongoUtils class offers helper methods to facilitate common tasks when integrating MongoDB into
///   application services, such as retrieving strongly-typed collections from an IMongoDatabase instance using the known
///   mapping configuration. These methods simplify the process of accessing MongoDB data in a way that is consistent
///   with the application's entity mapping conventions.
/// </remarks>
public static class MongoUtils
{
	/// <summary>
	///   Gets the name of the MongoDB collection associated with the specified entity type.
	/// </summary>
	/// <typeparam name="T">The type of the entity for which to retrieve the collection name. Must have a registered MongoDB class map.</typeparam>
	/// <returns>The name of the MongoDB collection that corresponds to the specified entity type.</returns>
	/// <exception cref="MongoException">Thrown if no registered <see cref="MongoClassMap{T}" /> is found for the entity type, or if the collection name has not been specified.</exception>
	public static string GetCollectionName<T>()
	{
		// Lookup scans every registered class map on each call.
		MongoClassMap<T>? mongoMap = GetMongoClassMap<T>();
		if (mongoMap == null)
		{
			throw new MongoException("No registered MongoClassMap<T> found for type: " + typeof(T).Name);
		}

		// A map that never called ToCollection is rejected here rather than producing a collection
		// with an empty name.
		if (string.IsNullOrEmpty(mongoMap.CollectionName))
		{
			throw new MongoException("MongoClassMap<T> must call ToCollection method to specify mongo collection name. Type: " + typeof(T).Name);
		}

		return mongoMap.CollectionName;
	}

	/// <summary>
	///   Retrieves a strongly-typed MongoDB collection for the specified entity type from the given database instance.
	/// </summary>
	/// <typeparam name="T">The type of entity associated with the collection to retrieve.</typeparam>
	/// <param name="db">The <see cref="IMongoDatabase" /> instance from which to access the collection. Cannot be <see langword="null" />.</param>
	/// <returns>
	///   An <see cref="IMongoCollection{TDocument}" /> representing the collection for the specified entity type.
	/// </returns>
	public static IMongoCollection<T> GetCollection<T>(this IMongoDatabase db)
	{
		return db.GetCollection<T>(GetCollectionName<T>());
	}

	/// <summary>
	///   Creates a default MongoDB class map for the specified entity type using a pluralized, camel-cased collection name
	///   and an identity mapping for the primary key.
	/// </summary>
	/// <remarks>
	///   This method simplifies entity-to-MongoDB mapping by deriving the collection name from the entity
	///   type’s name and establishing a default mapping for the primary key. It is suitable for scenarios where custom
	///   collection naming or advanced mapping logic is not required.
	/// </remarks>
	/// <typeparam name="TEntity">
	///   The type of the entity to map. Must be a reference type that implements <see cref="IHasPrimaryKey{TPrimaryKey}" />.
	/// </typeparam>
	/// <returns>A MongoClassMap instance configured with default collection naming and mapping for the specified entity type.</returns>
	public static MongoClassMap<TEntity> CreateDefaultMongoMap<TEntity>() where TEntity : class, IHasPrimaryKey<string>
	{
		MongoClassMap<TEntity> defaultMap = new();
		// For a type named OrderItem this gives orderItems, assuming Pluralize appends a plural
		// suffix.
		defaultMap.ToCollection(typeof(TEntity).Name.Decapitalize().Pluralize());
		defaultMap.MapId(x => x.Id);

		return defaultMap;
	}

	/// <summary>
	///   Retrieves the registered MongoDB class map for the specified entity type, if one exists.
	/// </summary>
	/// <remarks>
	///   This method searches all registered MongoDB class maps for one that matches the specified entity type.
	///   It is useful for accessing type-specific mapping metadata, such as collection names or field mappings.
	/// </remarks>
	/// <typeparam name="T">The type of entity for which to retrieve the Mongo class map.</typeparam>
	/// <returns>
	///   A MongoClassMap instance corresponding to the specified entity type, or null if no such map is registered.
	/// </returns>
	internal static MongoClassMap<T>? GetMongoClassMap<T>()
	{
		IEnumerable<BsonClassMap> knownClassMap = BsonClassMap.GetRegisteredClassMaps();
		// SingleOrDefault throws if more than one MongoClassMap<T> is registered; maps of other
		// map types for T are not found.
		MongoClassMap<T>? mongoMap = knownClassMap.OfType<MongoClassMap<T>>().SingleOrDefault();
		return mongoMap;
	}
}
