/*
 * Binds the "PortalService" section to PortalServiceConfiguration, whose API key, auth address and
 * portal user credentials PortalSessionProviderFactory passes to each session provider.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.KonturInfrastructure.Configuration;

namespace TelnoVik.Talk.KonturInfrastructure.Extensions;

public static class KonturInfrastructureConfigurationExtensions
{
    public static IServiceCollection AddPortalServiceSettings(this IServiceCollection dependencies, IConfiguration configuration) =>
        dependencies.AddOptions<PortalServiceConfiguration>(configuration, PortalServiceConfiguration.SectionName);
}
