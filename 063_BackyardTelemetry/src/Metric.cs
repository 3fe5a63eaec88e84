/*
 * Mutable metric sample: optional prefix, key, type, 64-bit value and optional tags.
 */
using System.Collections.Generic;

namespace Backyard.Telemetry;

public class Metric
{
    public string? MetricPrefix { get; set; }
    public string Key { get; set; } = "";
    public MetricType Type { get; set; }
    public long Value { get; set; }
    public IList<MetricTag>? Tags { get; set; }
}
