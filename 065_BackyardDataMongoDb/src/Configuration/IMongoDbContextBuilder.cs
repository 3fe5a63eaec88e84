/*
 * Fluent contract for registering string-keyed entity types with a MongoDB context, using either a
 * default class map or a custom one.
 */
namespace Backyard.Data.MongoDb.Configuration;

public interface IMongoDbContextBuilder
{
    IMongoDbContextBuilder AddEntity<TEntity>()
        where TEntity : class, IHasPrimaryKey<string>;

    IMongoDbContextBuilder AddEntity<TEntity, TEntityConfiguration>()
        where TEntity : class, IHasPrimaryKey<string>
        where TEntityConfiguration : MongoClassMap<TEntity>, new();
}
