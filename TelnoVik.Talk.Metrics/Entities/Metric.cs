namespace TelnoVik.Talk.Metrics.Entities;

/// <summary>
/// One business event for the metrics service, e.g. category "kiosk", action
/// "kioskGadgetChangeStatus", with its tags.
/// </summary>
public class Metric
{
    public string Category { get; init; } = "";
    public string MetricAction { get; init; } = "";
    public DateTime Timestamp { get; init; }
    public Dictionary<string, string?> Tags { get; init; } = new();

    public static Metric Create(string category, string metricAction, Dictionary<string, string?> tags) =>
        new() { Category = category, MetricAction = metricAction, Timestamp = DateTime.UtcNow, Tags = tags };
}
