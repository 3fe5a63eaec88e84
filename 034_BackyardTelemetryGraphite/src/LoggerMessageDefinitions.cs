/*
 * Source-generated logging methods. TelemetryClient logs skipped unknown metric types and each
 * sent metric at Debug, and TelemetryClientFactory warns when it hands out a NoOpTelemetryClient.
 */
using Microsoft.Extensions.Logging;

namespace Backyard.Telemetry.Graphite;

internal static partial class LoggerMessageDefinitions
{
    [LoggerMessage(LogLevel.Debug, "Unknown type")]
    public static partial void UnknownMetricType(this ILogger logger);

    [LoggerMessage(LogLevel.Debug, "Send {Type} metrics to graphite by prefix {Prefix} {Key}: {Value}")]
    public static partial void SentMetric(
        this ILogger logger,
        MetricType type,
        string prefix,
        string key,
        long value
    );

    /// <summary>
    /// SkipEnabledCheck drops the generated IsEnabled guard; this is logged once per Create call.
    /// </summary>
    [LoggerMessage(LogLevel.Warning, "В среде {Environment} отправка телеметрии не происходит!", SkipEnabledCheck = true)]
    public static partial void InvalidSendingEnvironment(this ILogger logger, HostingEnvironment environment);
}
