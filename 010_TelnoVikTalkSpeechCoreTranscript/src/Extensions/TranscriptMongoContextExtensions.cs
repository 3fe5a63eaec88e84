/*
 * Wires the transcript MongoDB context and per-entity mappings into dependency injection. The
 * context uses a transcript-specific connection string when one is configured and the common one
 * otherwise. The mapping helper registers conventions, the entity's config map and the rest of its
 * namespace, once per entity type.
 */
using Backyard.Data.MongoDb;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Bson.Serialization;
using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Config;
using TelnoVik.Talk.SpeechCore.Transcript.Repositories;

namespace TelnoVik.Talk.SpeechCore.Transcript.Extensions;

public static class TranscriptMongoContextExtensions
{
    public static IServiceCollection AddTranscriptMongoDbContext(this IServiceCollection services, Microsoft.Extensions.Configuration.IConfiguration configuration)
    {
        var mongoConfig = configuration.GetMongoDbConfiguration();
        // A TranscriptConnectionString that is null or empty falls back to CommonConnectionString;
        // any non-empty value wins.
        var connectionString = !string.IsNullOrEmpty(mongoConfig.TranscriptConnectionString)
                                   ? mongoConfig.TranscriptConnectionString
                                   : mongoConfig.CommonConnectionString;
        services.AddMongoDbContext<TranscriptMongoContext>(connectionString, null, null);
        return services;
    }

    /// <summary>
    /// Регистрирует конвенции и маппинг для сущности, если они еще не зарегистрированы.
    /// </summary>
    public static IServiceCollection TryRegisterTranscriptMongoMap<TEntity, TEntityConfig>(this IServiceCollection services)
        where TEntityConfig : MongoClassMap<TEntity>, new()
    {
        // The guard is keyed on TEntity alone, so a second call for the same entity does nothing,
        // even with a different config type.
        if (!BsonClassMap.IsClassMapRegistered(typeof(TEntity)))
        {
            // Runs first because the namespace auto-maps pick up conventions only at the moment
            // they are built, and the config map does the same if it auto-maps.
            typeof(TEntity).RegisterTranscriptConventions();
            BsonClassMap.RegisterClassMap(new TEntityConfig());

            // Runs after TEntity's own map is registered, so the scan skips TEntity and maps only
            // the other classes under its namespace.
            typeof(TEntity).RegisterTranscriptEntityMaps();
        }

        return services;
    }
}
