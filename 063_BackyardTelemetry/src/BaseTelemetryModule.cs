/*
 * Registers TelemetryEventService as the singleton ITelemetryEventService, so every consumer in
 * the container shares one instance.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Backyard.Modules;

namespace Backyard.Telemetry;

[Obsolete("Использовать System.Diagnostics.Metrics с OpenTelemetry, будет убрано в v4")]
public class BaseTelemetryModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddSingleton<ITelemetryEventService, TelemetryEventService>();
    }
}
