/*
 * Registers client options bound from the BroadcastingService:Client configuration section and
 * returns the same collection so registrations can chain.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace TelnoVik.Talk.BroadcastingService.Client.Configuration;

public static class ClientConfigurationExtensions
{
    public static IServiceCollection AddBroadcastingServiceClientSettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        var section = configuration.GetSection("BroadcastingService");
        // A missing Client section does not fail here; the options keep their default values.
        dependencies.AddOptions<BroadcastingServiceClientConfiguration>()
                    .Bind(section.GetSection("Client"));
        return dependencies;
    }
}
