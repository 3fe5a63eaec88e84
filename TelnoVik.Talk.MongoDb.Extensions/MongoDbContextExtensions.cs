using Backyard.Data.MongoDb;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.MongoDb.Extensions.Config;

namespace TelnoVik.Talk.MongoDb.Extensions;

public static class MongoDbContextExtensions
{
    /// <summary>
    /// Registers the main context and the heavy-load context, both on the common connection string.
    /// </summary>
    public static IServiceCollection AddMongoDbContext(this IServiceCollection services, IConfiguration configuration)
    {
        var connectionString = configuration.GetMongoDbConfiguration().CommonConnectionString;
        services.AddMongoDbContext(connectionString);
        services.AddMongoDbContext<HeavyLoadMongoContext>(connectionString);
        return services;
    }
}
