/*
 * Records a metric, either whole or built from an API call's action and parameters.
 */
using TelnoVik.Talk.Metrics.Entities;

namespace TelnoVik.Talk.Metrics;

public interface IMetricsService
{
    void Send(Metric metric);

    void Send(string metricAction, MetricsParameters parameters);
}
