/*
 * Publishes the number of open websocket connections, taken from WsConnectionManager, as an
 * observable gauge named active_connections_count.
 */
using TelnoVik.Talk.TelemetryMetrics;
using TelnoVik.Talk.WebSockets;

namespace TelnoVik.Talk.Whiteboards.Host.Extensions;

internal static class TelemetryExtensions
{
    public static void ConfigureHostTelemetry(this IServiceProvider serviceProvider)
    {
        var meterFactory = serviceProvider.GetRequiredService<ITalkMeterFactory>();
        var wsConnectionManager = serviceProvider.GetRequiredService<WsConnectionManager>();

        // The gauge gets a lambda rather than a number, so Count is read each time the gauge is
        // observed rather than once here.
        meterFactory.CreateObservableGauge("active_connections_count",
                                           () => wsConnectionManager.Count,
                                           description: "Число активных соединений");
    }
}
