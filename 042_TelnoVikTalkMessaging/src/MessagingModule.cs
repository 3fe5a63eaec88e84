/*
 * Registers the messaging service, and declares that this module depends on the telemetry metrics
 * module.
 */
using JetBrains.Annotations;

using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.TelemetryMetrics;

namespace TelnoVik.Talk.Messaging;

[UsedImplicitly]
[DependsOn(typeof(TelemetryMetricsModule))]
public class MessagingModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        // Subscriptions live inside the service instance, so every consumer must share the one
        // singleton to see the same subscribers.
        dependencies.AddSingleton<IMessagingService, MessagingService>();
    }
}
