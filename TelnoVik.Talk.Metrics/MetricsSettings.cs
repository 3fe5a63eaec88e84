namespace TelnoVik.Talk.Metrics;

public class MetricsSettings
{
    public const string SectionName = "Metrics";

    /// <summary>
    /// Where metrics are posted as JSON; none writes them to the log instead.
    /// </summary>
    public string? ServiceUrl { get; set; }
}
