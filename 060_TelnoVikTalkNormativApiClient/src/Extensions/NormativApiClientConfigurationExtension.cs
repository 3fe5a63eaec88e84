/*
 * Registers NormativApiClientConfiguration options under the "Normativ" section, then sets ApiKey
 * from PortalSettings:PortalApiKey, so the key comes from the portal settings and not from that
 * section.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.Normativ.Api.Client.Configuration;

namespace TelnoVik.Talk.Normativ.Api.Client.Extensions;

public static class NormativApiClientConfigurationExtension
{
    public static IServiceCollection AddNormativApiClientSettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        dependencies.AddOptions<NormativApiClientConfiguration>(configuration, "Normativ").Configure<NormativApiClientConfiguration>(opts =>
        {
            var portalConfigurationSection = configuration.GetSection("PortalSettings");
            // GetValue returns null when the key is absent, which leaves ApiKey null.
            opts.ApiKey = portalConfigurationSection.GetValue<string>("PortalApiKey");
        });
        return dependencies;
    }
};
