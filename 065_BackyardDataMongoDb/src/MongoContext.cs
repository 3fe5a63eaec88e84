using MongoDB.Driver;

namespace Backyard.Data.MongoDb;

using Configuration;
using Utilities;

/// <summary>
///   Represents the base class for MongoDB database contexts, providing access to collections and
///   configuration settings.
/// </summary>
/// <remarks>
///   MongoContext serves as an abstraction over the MongoDB client and database, simplifying collection access and
///   connection management in Backyard applications. Derived classes can define strongly-typed collections and custom
///   configuration, supporting dependency injection and lifecycle management. This class is typically used in
///   conjunction with Backyard's data access conventions and service registration for MongoDB integration.
/// </remarks>
public class MongoContext : IMongoContext
{
	private readonly IMongoClientFactory _clientFactory;
	private readonly IMongoDbContextConfiguration<MongoContext> _configuration;
	private readonly MongoUrl _url;
	private readonly Lazy<IMongoClient> _client;

	/// <summary>
	/// Resolved on first use of Database, so the client is only built when a collection is first
	/// requested.
	/// </summary>
	private IMongoDatabase _db = null!;

	public MongoContext(IMongoClientFactory clientFactory, IMongoDbContextConfiguration<MongoContext> configuration)
	{
		_clientFactory = clientFactory;
		_configuration = configuration;
		_url = configuration.MongoConnectionUrl;

		// Lazy defers client creation until first access and, in its default thread-safe mode,
		// runs CreateClient at most once per context.
		_client = new Lazy<IMongoClient>(CreateClient);
	}

	/// <inheritdoc />
	public IMongoDatabase Database => _db ??= _client.Value.GetDatabase(_url.DatabaseName);

	/// <inheritdoc />
	public IMongoCollection<T> GetCollection<T>()
	{
		// The collection name comes from the registered MongoClassMap for T, so this throws
		// MongoException if T has no map or the map never set a collection name.
		return Database.GetCollection<T>();
	}

	private IMongoClient CreateClient()
	{
		return _clientFactory.Create(_configuration);
	}
}
