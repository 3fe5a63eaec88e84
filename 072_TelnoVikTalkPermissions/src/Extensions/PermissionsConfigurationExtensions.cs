/*
 * Registers the keyed memory caches named in PermissionsCacheNames and passes them the given
 * configuration.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.DistributedCache.Extensions;

namespace TelnoVik.Talk.Permissions.Extensions;

public static class PermissionsConfigurationExtensions
{
    /// <summary>
    /// The third argument differs per cache: 100000 for the actor and role caches and 20 for
    /// product permissions. Each call returns the collection, so the calls chain.
    /// </summary>
    public static IServiceCollection AddPermissionSettings(
        this IServiceCollection dependencies, IConfiguration configuration)
        => dependencies
           .AddKeyedMemoryCache(configuration, PermissionsCacheNames.ActorCache, 100000)
           .AddKeyedMemoryCache(configuration, PermissionsCacheNames.RoleCache, 100000)
           .AddKeyedMemoryCache(configuration, PermissionsCacheNames.ProductPermissionsCache, 20);
}
