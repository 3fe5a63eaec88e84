/*
 * Records prepared TelemetryMetric values; TelemetryMetricsService is the implementation the
 * module registers.
 */
namespace TelnoVik.Talk.TelemetryMetrics;

public interface ITelemetryMetricsService
{
    void Send(params TelemetryMetric[] metrics);
}
