/*
 * Settings for Graphite telemetry, bound through options. The generated validator checks the
 * Required members when the host starts, and the defaults below apply to anything left unset.
 */
using System.ComponentModel.DataAnnotations;

namespace Backyard.Telemetry.Graphite;

[Obsolete("Использовать System.Diagnostics.Metrics с OpenTelemetry, будет убрано в v4")]
public class GraphiteTelemetryConfiguration
{
    public HostingEnvironment Environment { get; set; }
    public bool GraphiteEnableMetrics { get; set; } = true;
    [Required] public string ProjectName { get; set; } = "DefaultProjectName";

    [Required] public string ServiceName { get; set; } = "DefaultServiceName";
    public int GraphitePort { get; set; } = 8125;

    [Required] public string GraphiteHost { get; set; } = "graphite-relay.example";
}
