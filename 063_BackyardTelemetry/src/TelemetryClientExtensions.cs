/*
 * Shortcuts that wrap a value in a Metric of the matching MetricType and pass it to
 * ITelemetryClient.Send. Increments and decrements always carry the value 1.
 */
using System.Collections.Generic;

namespace Backyard.Telemetry;

public static class TelemetryClientExtensions
{
    public static void SendTiming(this ITelemetryClient client, string? prefix, string key, double value,
        IList<MetricTag>? tags = null)
    {
        // The cast truncates toward zero, so 12.9 ms is sent as 12 and any timing under one
        // millisecond is sent as 0.
        client.SendTiming(prefix, key, (long)value, tags);
    }

    public static void SendTiming(this ITelemetryClient client, string? prefix, string key, long value,
        IList<MetricTag>? tags = null)
    {
        client.Send(new Metric
        {
            MetricPrefix = prefix,
            Key = key,
            Type = MetricType.Timer,
            Value = value,
            Tags = tags
        });
    }

    public static void SendIncrement(this ITelemetryClient client, string? prefix, string key,
        IList<MetricTag>? tags = null)
    {
        client.Send(new Metric
        {
            MetricPrefix = prefix,
            Key = key,
            Type = MetricType.Increment,
            Value = 1,
            Tags = tags
        });
    }

    public static void SendDecrement(this ITelemetryClient client, string? prefix, string key,
        IList<MetricTag>? tags = null)
    {
        // The value stays 1; the Decrement type, not a negative value, gives the direction.
        client.Send(new Metric
        {
            MetricPrefix = prefix,
            Key = key,
            Type = MetricType.Decrement,
            Value = 1,
            Tags = tags
        });
    }
}
