/*
 * Binds DomainApplicationSettings to the "DomainApplications" section; a missing section leaves
 * the defaults, such as the one-minute cache expiration.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace TelnoVik.Talk.Platform.UserDomains.Applications.Extensions;

public static class DomainApplicationsConfigurationExtensions
{
    public static IServiceCollection AddDomainApplicationSettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        dependencies.AddOptions<DomainApplicationSettings>().Bind(configuration.GetSection(DomainApplicationSettings.SectionName));
        return dependencies;
    }
}
