namespace TelnoVik.Talk.TelemetryMetrics;

/// <summary>
/// A tag of a metric; UseInPath marks tags that name the series rather than only label it.
/// </summary>
public class TelemetryTag
{
    public TelemetryTag(string name, string value, bool useInPath = false)
    {
        Name = name;
        Value = value;
        UseInPath = useInPath;
    }

    public string Name { get; }
    public string Value { get; }
    public bool UseInPath { get; }
}
