/*
 * Registers the metrics services. AddMetrics supplies the IMeterFactory that TalkMeterFactory
 * needs. The TryAdd calls keep any registration already made for the same service type, so a host
 * that registers its own first replaces these.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace TelnoVik.Talk.TelemetryMetrics;

public class TelemetryMetricsModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddMetrics();
        dependencies.TryAddSingleton<ITalkMeterFactory, TalkMeterFactory>();
        dependencies.TryAddSingleton<ITelemetryMetricsService, TelemetryMetricsService>();
        dependencies.TryAddSingleton<TelemetryInstrumentation>();
    }
}
