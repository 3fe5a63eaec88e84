/*
 * Registers DomainCacheSettings with a caller-supplied default expiration that configuration may
 * override. Configure runs before Bind, so a configured value wins. For example, a default of 10
 * with "DomainCache:ExpirationMinutes" set to 3 gives 3, and with the key absent it stays 10.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Platform.UserDomains.Services;

namespace TelnoVik.Talk.Platform.UserDomains.Extensions;

public static class UserDomainsConfigurationExtensions
{
    /// <summary>
    /// "DomainCache:ExpirationMinutes" overrides the given default.
    /// </summary>
    public static IServiceCollection AddDomainCacheSettings(this IServiceCollection dependencies, IConfiguration configuration, double defaultExpirationMinutes)
    {
        dependencies.AddOptions<DomainCacheSettings>()
                    .Configure(settings => settings.ExpirationMinutes = defaultExpirationMinutes)
                    .Bind(configuration.GetSection(DomainCacheSettings.SectionName));
        return dependencies;
    }
}
