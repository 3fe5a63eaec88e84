/*
 * Adds a health check named "redis" on the shared RedisConnection's multiplexer; resolving
 * Multiplexer makes the connection if none exists yet.
 */
using Microsoft.Extensions.DependencyInjection;

namespace TelnoVik.Talk.DistributedCache.Connection;

public static class HealthChecksBuilderExtensions
{
    public static IHealthChecksBuilder AddRedisCheck(this IHealthChecksBuilder builder) =>
        builder.AddRedis(provider => provider.GetRequiredService<RedisConnection>().Multiplexer, name: "redis");
}
