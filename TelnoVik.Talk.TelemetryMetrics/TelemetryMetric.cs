namespace TelnoVik.Talk.TelemetryMetrics;

public enum TelemetryMetricType
{
    Counter,
    Gauge,
    Timer,
}

public class TelemetryMetric
{
    public string Prefix { get; init; } = "";
    public string Key { get; init; } = "";
    public long Value { get; init; }
    public TelemetryMetricType Type { get; init; }
    public IReadOnlyList<TelemetryTag> Tags { get; init; } = [];

    /// <summary>
    /// The instrument name: prefix and key joined by an underscore, tags in path appended in order.
    /// </summary>
    public string Name =>
        string.Join("_", new[] { Prefix }.Concat(Tags.Where(t => t.UseInPath).Select(t => t.Value)).Append(Key).Where(p => !string.IsNullOrEmpty(p)));

    public static TelemetryMetric Create(string prefix, string key, long value, TelemetryMetricType type, params TelemetryTag[] tags) =>
        new() { Prefix = prefix, Key = key, Value = value, Type = type, Tags = tags };
}
