using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using MongoDB.Bson.Serialization;
using MongoDB.Driver;

namespace Backyard.Data.MongoDb;

using Configuration;
using Utilities;

/// <summary>
///   Provides extension methods for registering MongoDB context and entity mapping services with dependency injection
///   containers.
/// </summary>
/// <remarks>
///   This static class enables seamless integration of MongoDB context and entity maps into applications using
///   Microsoft.Extensions.DependencyInjection. The extension methods simplify configuration by allowing registration of
///   MongoDB services and mapping contexts in a single, consistent manner, supporting initialization with connection
///   strings and custom builder options. These methods are intended for use during service collection configuration,
///   typically in application startup or module setup code.
/// </remarks>
public static class MongoDbExtensions
{
	/// <summary>
	///   Adds MongoDB context services to the specified service collection using a connection string and optional
	///   configuration.
	/// </summary>
	/// <param name="registrar">The service collection to which the MongoDB context services will be added. Cannot be null.</param>
	/// <param name="connectionString">The connection string used to configure the MongoDB context. Cannot be null or empty.</param>
	/// <param name="builder">An optional action to further configure the MongoDB context builder. Can be null.</param>
	/// <param name="settingsBuilder">An optional action to further configure <see cref="MongoClientSettings" />. Can be null.</param>
	/// <returns>The updated service collection with MongoDB context services registered.</returns>
	public static IServiceCollection AddMongoDbContext(this IServiceCollection registrar, string connectionString,
		Action<IMongoDbContextBuilder>? builder = null, Action<MongoClientSettings>? settingsBuilder = null)
	{
		// Every overload without an explicit context type registers the base MongoContext, so all
		// such calls share one context type.
		AddMongoDbContext<MongoContext>(registrar, connectionString, builder, settingsBuilder);
		return registrar;
	}

	/// <summary>
	///   Adds a MongoDB database context to the service collection.
	/// </summary>
	/// <remarks>
	///   This method simplifies the process of integrating the Backyard framework with a MongoDB database by
	///   registering the <see cref="MongoContext" /> class and optionally allowing custom configuration.  The configuration action allows for advanced setup, such as specifying database-specific options, while  the builder action provides additional flexibility for fine-tuning the service collection.
	/// </remarks>
	/// <typeparam name="TConfig"> The type of configuration object used to customize the MongoDB context. </typeparam>
	/// <param name="registrar">The <see cref="IServiceCollection" /> to which the MongoDB context will be added. Cannot be <see langword="null" />.</param>
	/// <param name="contextConfiguration">
	///   A delegate that configures the MongoDB context using the provided configuration object and
	///   settings.
	/// </param>
	/// <param name="builder">
	///   An optional delegate that allows additional configuration of the <see cref="IServiceCollection" />.
	///   This parameter can be <see langword="null" /> if no additional configuration is required.
	/// </param>
	/// <returns>The updated <see cref="IServiceCollection" /> with the MongoDB context registered.</returns>
	/// <exception cref="ArgumentNullException">Thrown if <paramref name="registrar" /> or <paramref name="contextConfiguration" /> is <see langword="null" />.</exception>
	public static IServiceCollection AddMongoDbContext<TConfig>(this IServiceCollection registrar,
		Action<TConfig, IMongoDbContextConfiguration> contextConfiguration, Action<IMongoDbContextBuilder>? builder = null)
		where TConfig : class, new()
	{
		AddMongoDbContext<MongoContext, TConfig>(registrar, contextConfiguration, builder);
		return registrar;
	}

	/// <summary>
	///   Adds MongoDB context services to the specified service collection and configures them with the provided connection
	///   string and optional configuration actions.
	/// </summary>
	/// <remarks>
	///   This method registers <typeparamref name="TDbContext" /> and its configuration in the
	///   dependency injection container, allowing the context to be injected into other services. Use this extension to simplify
	///   MongoDB context setup in backyard applications.
	/// </remarks>
	/// <typeparam name="TDbContext">
	///   The type of the MongoDB context to register. Must derive from <see cref="MongoContext" />.
	/// </typeparam>
	/// <param name="registrar">The service collection to which the MongoDB context services will be added. Cannot be null.</param>
	/// <param name="connectionString">The MongoDB connection string used to configure the context. Cannot be null or empty.</param>
	/// <param name="builder">An optional action to further configure the MongoDB context builder. Can be null if not required.</param>
	/// <param name="settingsBuilder">
	///   An optional action to further configure <see cref="MongoClientSettings" />. Can be null if
	///   not required.
	/// </param>
	/// <returns>The updated service collection with MongoDB context services registered.</returns>
	public static IServiceCollection AddMongoDbContext<TDbContext>(this IServiceCollection registrar, string connectionString,
		Action<IMongoDbContextBuilder>? builder = null, Action<MongoClientSettings>? settingsBuilder = null)
		where TDbContext : MongoContext
	{
		// Parsing happens here at registration time, so a malformed connection string fails during
		// startup rather than on first database access.
		MongoDbContextConfiguration<TDbContext> configuration = new()
		{
			MongoConnectionUrl = new MongoUrl(connectionString),
			MongoClientSettingsConfigurator = settingsBuilder,
		};

		// The builder callback runs before the context is registered, so anything it adds to the
		// collection is registered ahead of the context and its configuration.
		MongoDbContextBuilder<TDbContext> mongoBuilder = new(registrar);
		builder?.Invoke(mongoBuilder);

		// Adds both the configuration and the context as singletons; calling this twice for the
		// same context type adds duplicate registrations, and the last one wins on resolution.
		RegisterContext(registrar, configuration);

		return registrar;
	}

	/// <summary>
	///   Adds a MongoDB context to the dependency injection container, allowing for configuration of context-specific
	///   options.
	/// </summary>
	/// <remarks>
	///   This method simplifies the process of integrating the Backyard framework with a MongoDB database by
	///   registering the context  and providing hooks for custom configuration.  Use the <paramref name="contextConfiguration"/> parameter  to specify connection
	///   strings, serialization options, or other context-specific  settings. The <paramref name="builder"/> parameter
	///   allows for further customization  of the Backyard-specific pipeline or behavior.
	/// </remarks>
	/// <typeparam name="TDbContext">
	///   The type of the MongoDB context to register. Must derive from <see cref="MongoContext" />.
	/// </typeparam>
	/// <typeparam name="TConfig">
	///   The type of the configuration object used to configure the MongoDB context. Must be a
	///   reference type with a parameterless constructor.
	/// </typeparam>
	/// <param name="registrar">The <see cref="IServiceCollection" /> to which the MongoDB context will be added. Cannot be <see langword="null"/>.</param>
	/// <param name="contextConfiguration">
	///   A delegate that configures the MongoDB context using the provided configuration object  and
	///   context-specific settings. Cannot be <see langword="null"/>.
	/// </param>
	/// <param name="builder">
	///   An optional delegate that configures the Backyard-specific pipeline for the MongoDB context.
	///   Can be <see langword="null"/> if no additional configuration is required.
	/// </param>
	public static IServiceCollection AddMongoDbContext<TDbContext, TConfig>(this IServiceCollection registrar,
		Action<TConfig, IMongoDbContextConfiguration> contextConfiguration, Action<IMongoDbContextBuilder>? builder = null)
		where TDbContext : MongoContext
		where TConfig : class, new()
	{
		registrar.AddSingleton<IMongoDbContextConfiguration<TDbContext>>(r =>
		{
			// Built inside the factory so the bound options are read when the configuration is
			// first resolved, not when services are registered; IOptions<TConfig> must be
			// registered by then or resolution throws.
			MongoDbContextConfiguration<TDbContext> configuration = new();
			IOptions<TConfig> appConfiguration = r.GetRequiredService<IOptions<TConfig>>();
			// The delegate fills a fresh configuration from the options value; as a singleton
			// factory it runs once per container.
			contextConfiguration(appConfiguration.Value, configuration);

			return configuration;
		});

		MongoDbContextBuilder<TDbContext> mongoBuilder = new(registrar);
		builder?.Invoke(mongoBuilder);

		registrar.AddSingleton<TDbContext>();

		return registrar;
	}

	/// <summary>
	///   Configures MongoDB context settings for the specified service collection.
	/// </summary>
	/// <param name="registrar">The service collection to which the MongoDB context configuration will be applied. Cannot be null.</param>
	/// <param name="builder">
	///   A delegate used to configure the MongoDB context builder. Can be null if no additional
	///   configuration is required.
	/// </param>
	/// <returns>The updated service collection with the MongoDB context configured.</returns>
	public static IServiceCollection ConfigureMongoDbContext(this IServiceCollection registrar, Action<IMongoDbContextBuilder>? builder)
	{
		// Only adds builder registrations for the base MongoContext; it does not register a
		// context or its configuration.
		ConfigureMongoDbContext<MongoContext>(registrar, builder);
		return registrar;
	}

	/// <summary>
	///   Configures the MongoDB context for the specified database context type within the service collection.
	/// </summary>
	/// <typeparam name="TDbContext">The type of the MongoDB context to configure. Must derive from <see cref="MongoContext" />.</typeparam>
	/// <param name="registrar">The <see cref="IServiceCollection" /> in which to register MongoDB context configuration.  Cannot be null.</param>
	/// <param name="builder">
	///   An optional delegate that allows additional customization of the MongoDB context builder.  Can be
	///   null.
	/// </param>
	/// <returns>The updated <see cref="IServiceCollection" /> with the MongoDB context configured.</returns>
	public static IServiceCollection ConfigureMongoDbContext<TDbContext>(this IServiceCollection registrar, Action<IMongoDbContextBuilder>? builder)
		where TDbContext : MongoContext
	{
		// Registers nothing itself; anything added comes only from the builder callback.
		MongoDbContextBuilder<TDbContext> mongoBuilder = new(registrar);
		builder?.Invoke(mongoBuilder);
		return registrar;
	}

	/// <summary>
	///    Registers the Mongo map for the specified entity type.
	/// </summary>
	/// <typeparam name="TEntity">The type of the entity to map.</typeparam>
	/// <typeparam name="TEntityConfig">The type of <see cref="MongoClassMap{TEntity}" /> to use for configuration.</typeparam>
	/// <param name="services">The service collection.</param>
	/// <returns>The updated <see cref="IServiceCollection" />.</returns>
	public static IServiceCollection RegisterMongoMap<TEntity, TEntityConfig>(this IServiceCollection services)
		where TEntityConfig : MongoClassMap<TEntity>, new()
	{
		RegisterMongoMap<TEntity>(() => new TEntityConfig());
		return services;
	}

	/// <summary>
	/// Conventions must be registered before the class map, because BSON conventions are applied
	/// when a map is built and later registrations do not affect maps already built.
	/// </summary>
	internal static MongoClassMap<TEntity> RegisterMongoMap<TEntity>(this Func<MongoClassMap<TEntity>> classMapBuilder)
	{
		// The convention set covers every type in TEntity's assembly, not just TEntity.
		typeof(TEntity).RegisterConvention();
		MongoClassMap<TEntity> map = classMapBuilder();
		// BsonClassMap.RegisterClassMap throws if a map for TEntity is already registered, so each
		// entity may be mapped only once per process.
		BsonClassMap.RegisterClassMap(map);
		return map;
	}

	private static void RegisterContext<TDbContext>(IServiceCollection registrar,
		IMongoDbContextConfiguration<TDbContext> configuration) where TDbContext : MongoContext
	{
		registrar.AddSingleton(configuration);
		registrar.AddSingleton<TDbContext>();
	}
}
