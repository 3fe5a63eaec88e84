/*
 * Accepts one Metric per call; delivery is up to implementations.
 */
namespace Backyard.Telemetry;

public interface ITelemetryClient
{
    void Send(Metric metric);
}
