/*
 * Registers validated options and four singletons: two factories and the clients they create. Each
 * client is built on first resolution, and resolving ITelemetryClient also builds IStatsDClient,
 * because the telemetry factory's constructor needs it.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Graphite.Client;

namespace Backyard.Telemetry.Graphite;

[Obsolete("Использовать System.Diagnostics.Metrics с OpenTelemetry, будет убрано в v4")]
public class GraphiteTelemetryModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        // Validation runs when the host starts, not on first use of the options.
        dependencies.AddOptionsWithValidateOnStart<GraphiteTelemetryConfiguration, GraphiteTelemetryOptionsValidator>();

        dependencies.AddSingleton<StatsDClientFactory>();
        dependencies.AddSingleton<IStatsDClient>(r => r.GetRequiredService<StatsDClientFactory>().Create());

        dependencies.AddSingleton<TelemetryClientFactory>();
        dependencies.AddSingleton<ITelemetryClient>(r => r.GetRequiredService<TelemetryClientFactory>().Create());
    }
}
