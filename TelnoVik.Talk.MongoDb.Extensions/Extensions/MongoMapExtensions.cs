using Backyard.Data;
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Bson.Serialization;

namespace TelnoVik.Talk.MongoDb.Extensions.Extensions;

public static class MongoMapExtensions
{
    /// <summary>
    /// Registers the conventions and the map for the entity unless a map is already registered.
    /// </summary>
    public static IServiceCollection TryRegisterMongoMap<TEntity, TEntityConfig>(this IServiceCollection services)
        where TEntityConfig : MongoClassMap<TEntity>, new()
    {
        if (!BsonClassMap.IsClassMapRegistered(typeof(TEntity)))
            services.RegisterMongoMap<TEntity, TEntityConfig>();
        return services;
    }

    /// <summary>
    /// Adds the entity to the context unless its map or its repository is already registered.
    /// </summary>
    public static IMongoDbContextBuilder TryAddEntity<TEntity, TEntityConfig>(this IMongoDbContextBuilder builder, IServiceCollection services)
        where TEntity : class, IHasPrimaryKey<string>
        where TEntityConfig : MongoClassMap<TEntity>, new()
    {
        if (BsonClassMap.IsClassMapRegistered(typeof(TEntity)) || services.Any(s => s.ServiceType == typeof(IRepository<TEntity>)))
            return builder;
        return builder.AddEntity<TEntity, TEntityConfig>();
    }
}
