/*
 * Turns prepared TelemetryMetric values into measurements on the Talk meter. For each metric, the
 * tags not used in the path become labels, an instrument is looked up by the metric's name and
 * type (and created through ITalkMeterFactory on first use), and the value is added or recorded.
 * The instrument cache is a ConcurrentDictionary, so Send can be called from several threads at
 * once.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.Metrics;

namespace TelnoVik.Talk.TelemetryMetrics;

/// <summary>
/// Records prepared metrics on the Talk meter: counters add, gauges set, timers go to a histogram
/// in milliseconds. One instrument per name and type, made on first use.
/// </summary>
public class TelemetryMetricsService : ITelemetryMetricsService
{
    public TelemetryMetricsService(ITalkMeterFactory meterFactory)
    {
        _meterFactory = meterFactory;
    }

    public void Send(params TelemetryMetric[] metrics)
    {
        foreach (var metric in metrics)
        {
            var tags = new TagList();
            // Tags marked UseInPath are already part of metric.Name, so only the rest become
            // labels. With Prefix "talk", Key "calls", an in-path tag with value "lobby" and a tag
            // region=eu, the instrument is "talk_lobby_calls" and it is labelled region=eu.
            foreach (var tag in metric.Tags.Where(t => !t.UseInPath))
                tags.Add(tag.Name, tag.Value);

            // The key pairs name and type, so one name sent as both Counter and Timer gets two
            // separate instruments.
            var instrument = _instruments.GetOrAdd((metric.Name, metric.Type), CreateInstrument);
            // The cases match the kinds CreateInstrument makes. Values are recorded as given, so
            // Timer values must already be milliseconds, matching the histogram's "ms" unit.
            switch (instrument)
            {
                case Counter<long> counter:
                    counter.Add(metric.Value, tags);
                    break;
                case Gauge<long> gauge:
                    gauge.Record(metric.Value, tags);
                    break;
                case Histogram<long> histogram:
                    histogram.Record(metric.Value, tags);
                    break;
            }
        }
    }

    /// <summary>
    /// An undefined type value throws here. The exception leaves GetOrAdd and Send with no cache
    /// entry added, and any metrics later in the array are not sent.
    /// </summary>
    private Instrument CreateInstrument((string Name, TelemetryMetricType Type) key) =>
        key.Type switch
        {
            TelemetryMetricType.Counter => _meterFactory.CreateCounter<long>(key.Name),
            TelemetryMetricType.Gauge   => _meterFactory.CreateGauge<long>(key.Name),
            TelemetryMetricType.Timer   => _meterFactory.CreateHistogram<long>(key.Name, unit: "ms"),
            _                           => throw new ArgumentOutOfRangeException(nameof(key), key.Type, null),
        };

    private readonly ITalkMeterFactory _meterFactory;
    private readonly ConcurrentDictionary<(string, TelemetryMetricType), Instrument> _instruments = new();
}
