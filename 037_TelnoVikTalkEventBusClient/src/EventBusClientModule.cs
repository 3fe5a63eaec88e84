/*
 * Registers the event bus client services as singletons and builds the API client configuration
 * from the bound EventBusConfiguration options. The declared module dependencies are expected to
 * supply the options, experiment services and shared client types that these registrations
 * resolve.
 */
using Backyard.Modules;

using JetBrains.Annotations;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

using Talk.Platform.Client.Common;
using Talk.Platform.EventBus.Api.Client;

using TelnoVik.Talk.Common.Configuration;
using TelnoVik.Talk.Experiments;
using TelnoVik.Talk.EventBus.Client.Configuration;

namespace TelnoVik.Talk.EventBus.Client;

[DependsOn(typeof(TalkClientCommonModule), typeof(ExperimentsModule))]
public class EventBusClientModule : IModule
{
    public void ConfigureDependencies([NotNull] IServiceCollection dependencies)
    {
        // The factory runs on the first resolve, so options are read then and stay fixed for the
        // process; the last argument passes whether the environment is production.
        dependencies.AddSingleton<EventBusApiClientConfiguration>(sp =>
        {
            var cfg = sp.GetRequiredService<IOptions<EventBusConfiguration>>().Value;
            return new EventBusApiClientConfiguration(
                cfg.ServiceUrl,
                cfg.ApiKey,
                cfg.Timeout,
                cfg.ClientId,
                cfg.WebSocketUrl,
                EnvironmentSettings.IsProduction());
        });

        dependencies.AddSingleton<ITalkApiSender, TalkApiSender>();
        dependencies.AddSingleton<IEventBusApiClient, EventBusApiClient>();
        dependencies.AddSingleton<IPresenceEventSender, PresenceEventSender>();
    }
}
