namespace Backyard.Telemetry;

/// <summary>
/// Timing, Counting and Dispersion are the older names of the same values.
/// </summary>
public enum MetricType
{
    Timer,
    Increment,
    Decrement,
    Timing = Timer,
    Counting = Increment,
    Dispersion = Decrement
}
