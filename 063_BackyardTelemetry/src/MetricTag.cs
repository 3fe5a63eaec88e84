/*
 * Immutable tag: optional name, value, and a UseInPath flag that defaults to true.
 */
namespace Backyard.Telemetry;

public class MetricTag
{
    public MetricTag(string? name, string value, bool useInPath = true)
    {
        Name = name;
        Value = value;
        UseInPath = useInPath;
    }

    public string? Name { get; }
    public string Value { get; }
    public bool UseInPath { get; }
}
