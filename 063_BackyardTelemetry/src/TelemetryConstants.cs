/*
 * The shared prefix under which TelemetryEventService sends every request metric.
 */
namespace Backyard.Telemetry;

internal static class TelemetryConstants
{
    public const string HttpMetricsPrefix = "HttpRequests";
}
