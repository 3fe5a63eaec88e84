/*
 * Source-generated Debug log call recording an unsent metric's type, prefix, key and value.
 */
using Microsoft.Extensions.Logging;

namespace Backyard.Telemetry;

internal static partial class LoggerMessageDefinitions
{
    [LoggerMessage(LogLevel.Debug, "Metric not sent {Type} {Prefix} {Key}: {Value}")]
    public static partial void SkippedMetric(this ILogger logger, MetricType type, string? prefix, string key, long value);
}
