using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using OpenTelemetry.Metrics;

namespace Backyard.Telemetry.System;

/// <summary>
/// Exports the runtime's own metrics (GC, thread pool, CPU, memory) that .NET publishes on the
/// "System.Runtime" meter.
/// </summary>
public class SystemTelemetryModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddOpenTelemetry().WithMetrics(metrics => metrics.AddMeter("System.Runtime"));
    }
}
