/*
 * Registers a MongoDB health check named "mongodb" that resolves the registered MongoContext and
 * takes its client and its database name for the check.
 */
using Backyard.Data.MongoDb;
using Microsoft.Extensions.DependencyInjection;

namespace TelnoVik.Talk.MongoDb.Extensions.HealthChecks;

public static class MongoDbHealthCheckExtensions
{
    /// <summary>
    /// Pings the database of the main context.
    /// </summary>
    public static IHealthChecksBuilder AddMongoDbCheck(this IHealthChecksBuilder builder) =>
        builder.AddMongoDb(provider => provider.GetRequiredService<MongoContext>().Database.Client,
                           provider => provider.GetRequiredService<MongoContext>().Database.DatabaseNamespace.DatabaseName,
                           name: "mongodb");
}
