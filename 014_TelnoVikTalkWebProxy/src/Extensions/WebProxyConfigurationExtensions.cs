/*
 * Hooks WebProxyConfiguration up to the "WebProxy" section of the application configuration by
 * passing both to a shared AddOptions helper and returning its result.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.WebProxy.Configuration;

namespace TelnoVik.Talk.WebProxy.Extensions
{
    public static class WebProxyConfigurationExtensions
    {
        public static IServiceCollection AddWebProxySettings(this IServiceCollection dependencies, IConfiguration configuration)
        {
            return dependencies.AddOptions<WebProxyConfiguration>(configuration, "WebProxy");
        }
    }
}
