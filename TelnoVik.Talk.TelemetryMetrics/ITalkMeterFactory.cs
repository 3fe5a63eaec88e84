/*
 * Creates System.Diagnostics.Metrics instruments on one shared meter. TalkMeterFactory implements
 * it, and TelemetryMetricsService takes its counters, gauges and histograms from it. T must be a
 * struct. The three observable gauge overloads differ only in what the callback returns: one
 * value, one measurement that can carry tags, or several measurements.
 */
using System.Diagnostics.Metrics;

namespace TelnoVik.Talk.TelemetryMetrics;

public interface ITalkMeterFactory
{
    Counter<T> CreateCounter<T>(string name, string? description = null, string? unit = null) where T : struct;

    Histogram<T> CreateHistogram<T>(string name, string? description = null, string? unit = null) where T : struct;

    Gauge<T> CreateGauge<T>(string name, string? description = null, string? unit = null) where T : struct;

    ObservableGauge<T> CreateObservableGauge<T>(string name, Func<T> observeValue, string? description = null, string? unit = null) where T : struct;

    ObservableGauge<T> CreateObservableGauge<T>(string name, Func<Measurement<T>> observeValue, string? description = null, string? unit = null) where T : struct;

    ObservableGauge<T> CreateObservableGauge<T>(string name, Func<IEnumerable<Measurement<T>>> observeValues, string? description = null, string? unit = null) where T : struct;
}
