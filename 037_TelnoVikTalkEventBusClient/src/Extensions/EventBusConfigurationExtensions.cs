/*
 * Registers EventBusConfiguration as options by passing the configuration and the "EventBus"
 * section name to AddOptionsWithValidateOnStart, then adds a configure step that supplies a
 * fallback client id.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.EventBus.Client.Configuration;

namespace TelnoVik.Talk.EventBus.Client.Extensions;

public static class EventBusConfigurationExtensions
{
    public static IServiceCollection AddEventBusSettings(
        this IServiceCollection dependencies,
        IConfiguration configuration,
        string clientId)
    {
        dependencies.AddOptionsWithValidateOnStart<EventBusConfiguration>(configuration, "EventBus");
        dependencies.Configure<EventBusConfiguration>(options =>
        {
            // The ??= keeps a ClientId already present in the options and uses the clientId
            // argument only when it is null.
            options.ClientId ??= clientId;
        });

        return dependencies;
    }
}
