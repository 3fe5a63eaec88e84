using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

#pragma warning disable CA2008

namespace Backyard.Data.MongoDb;

using Extensions;
#pragma warning restore CA2008

/// <summary>
///   Provides module configuration for integrating MongoDB data access services within the application framework.
/// </summary>
/// <remarks>
///   This module registers MongoDB-specific asynchronous data adapters and enables MongoDB client
///   factory services for dependency injection. It is typically used during application startup to
///   configure MongoDB integration. The module implements IModule, enabling consistent configuration
///   within Backyard-based applications.
/// </remarks>
public class MongoDbModule : IModule
{
	/// <summary>
	///   Configures and registers dependencies for MongoDB data access and related services in the specified service
	///   collection.
	/// </summary>
	/// <remarks>
	///   This method registers MongoDB-specific adapters, services, and hosted background services to enable MongoDB
	///   integration. It is typically used during application startup to configure dependency injection for MongoDB.
	///   All relevant components are registered as singletons to ensure efficient resource usage across the application
	///   lifetime.
	/// </remarks>
	/// <param name="dependencies">The service collection to which MongoDB data access and related services will be added. Must not be null.</param>
	public void ConfigureDependencies(IServiceCollection dependencies)
	{
		// All three are registered whenever the module is loaded, so the hosted index
		// initialisation starts even if no context has been added; it simply exits when no
		// IIndexInitializer is registered.
		dependencies.AddDataAsyncAdapter<MongoAsyncAdapter>();
		// The factory is a singleton, while each context builds its own client through it lazily.
		dependencies.AddSingleton<IMongoClientFactory, MongoClientFactory>();
		dependencies.AddHostedService<MongoDbHostedService>();
	}
}
