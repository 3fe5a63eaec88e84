namespace TelnoVik.Talk.TelemetryMetrics;

public class TelemetrySettings
{
    public const string SectionName = "Telemetry";

    /// <summary>
    /// The service name put on every exported signal; none leaves OpenTelemetry's default.
    /// </summary>
    public string? ServiceName { get; set; }

    /// <summary>
    /// Share of root traces kept, 0..1; child activities follow their parent's decision.
    /// </summary>
    public double TracingSampleRatio { get; set; } = 1d;
}
