using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using OpenTelemetry.Metrics;

namespace TelnoVik.Talk.TelemetryMetrics;

/// <summary>
/// Puts the Talk meter into the OpenTelemetry metrics pipeline; exporters are added by the host.
/// </summary>
[DependsOn(typeof(TelemetryMetricsModule))]
public class OpenTelemetryMetricsModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddOpenTelemetry().WithMetrics(metrics => metrics.AddMeter(TalkMeterFactory.MeterName));
    }
}
