/*
 * Telemetry tags for import metrics: two mark the worker as exporter or importer under "Worker",
 * and two name pending counts under "Count".
 */
using TelnoVik.Talk.TelemetryMetrics;

namespace TelnoVik.Talk.Whiteboards.Constants;

public static class ImportMetricsTags
{
    public static readonly TelemetryTag Exporter          = new("Worker", "Exporter", true);
    public static readonly TelemetryTag Importer          = new("Worker", "Importer", true);
    public static readonly TelemetryTag LongPendingCount  = new("Count", "LongPendingCount", true);
    public static readonly TelemetryTag TotalPendingCount = new("Count", "TotalPendingCount", true);
}
