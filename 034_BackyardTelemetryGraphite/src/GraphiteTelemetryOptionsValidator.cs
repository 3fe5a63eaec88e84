using Microsoft.Extensions.Options;

namespace Backyard.Telemetry.Graphite;

[OptionsValidator]
internal partial class GraphiteTelemetryOptionsValidator : IValidateOptions<GraphiteTelemetryConfiguration>
{
}
