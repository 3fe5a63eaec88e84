namespace TelnoVik.Talk.Metrics;

/// <summary>
/// What an API call is counted by.
/// </summary>
public class MetricsParameters
{
    public string? DomainId { get; set; }
    public string? ApplicationId { get; set; }
    public string? HttpRequestMethod { get; set; }
    public string? Url { get; set; }
    public int StatusCode { get; set; }
}
