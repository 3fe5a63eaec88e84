/*
 * Wires the entity types of one Mongo context type into the service collection at startup. Both
 * public AddEntity overloads only choose how the class map is built, either a default map or a
 * configuration class, and pass that factory to the private overload. The private overload
 * registers the map right away and adds singletons whose repository factory resolves TDbContext
 * only when the repository is first requested.
 */
using Backyard.Data.MongoDb.Utilities;
using Backyard.Data.MongoDb.Utilities.OptimisticConcurrency;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Bson.Serialization;

namespace Backyard.Data.MongoDb.Configuration;

internal class MongoDbContextBuilder<TDbContext>
    : IMongoDbContextBuilder
    where TDbContext : class, IMongoContext
{
    private readonly IServiceCollection _services;

    public MongoDbContextBuilder(IServiceCollection services)
    {
        _services = services;
    }

    /// <inheritdoc />
    public IMongoDbContextBuilder AddEntity<TEntity>()
        where TEntity : class, IHasPrimaryKey<string>
    {
        return AddEntity<TEntity>(MongoUtils.CreateDefaultMongoMap<TEntity>);
    }

    /// <inheritdoc />
    public IMongoDbContextBuilder AddEntity<TEntity, TEntityConfiguration>()
        where TEntity : class, IHasPrimaryKey<string>
        where TEntityConfiguration : MongoClassMap<TEntity>, new()
    {
        return AddEntity<TEntity>(() => new TEntityConfiguration());
    }

    private IMongoDbContextBuilder AddEntity<TEntity>(Func<MongoClassMap<TEntity>> classMapBuilder)
        where TEntity : class, IHasPrimaryKey<string>
    {
        var map = classMapBuilder.RegisterMongoMap<TEntity>();

        _services.AddSingleton<IRepository<TEntity>>(r =>
        {
            var db = r.GetRequiredService<TDbContext>();

            // A row-version expression on the map selects the repository that filters updates and
            // deletes by that version; without one, the plain repository is used.
            return map.GetRowVersionProperty is null
                ? new MongoRepository<TEntity, TDbContext>(db)
                : new OptimisticConcurrencyMongoRepository<TEntity, TDbContext>(db, map.GetRowVersionProperty!);
        });
        // Each entity adds another registration, so resolving all IIndexInitializer services
        // yields one initializer per registered entity.
        _services.AddSingleton<IIndexInitializer, IndexInitializer<TEntity, TDbContext>>();
        
        return this;
    }
}
