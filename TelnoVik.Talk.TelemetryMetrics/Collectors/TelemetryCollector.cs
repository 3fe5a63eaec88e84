/*
 * Keeps a per-key sum of counter values next to the inherited timer totals; subclasses turn each
 * enum member into a key, and ToMetrics emits counters first, then timers, under the shared
 * prefix.
 */
using TelnoVik.Talk.TelemetryMetrics.Counters;

namespace TelnoVik.Talk.TelemetryMetrics.Collectors;

/// <summary>
/// Adds counters to the timers of TimerTelemetryCollector; both come out of ToMetrics.
/// </summary>
public abstract class TelemetryCollector<TCounter, TTimer> : TimerTelemetryCollector<TTimer>
    where TCounter : struct, Enum
    where TTimer : struct, Enum
{
    protected TelemetryCollector(string prefix)
        : base(prefix)
    {
    }

    /// <summary>
    /// Repeated adds under one key are summed, so adding 3 and then 4 reports 7.
    /// </summary>
    public void Add(TCounter counter, long value) => _counters.Add(ToKey(counter), value);

    public override IEnumerable<TelemetryMetric> ToMetrics() =>
        _counters.Values.Select(c => TelemetryMetric.Create(Prefix, c.Key, c.Value, TelemetryMetricType.Counter))
                 .Concat(base.ToMetrics());

    protected abstract string ToKey(TCounter counter);

    private readonly TelemetryCounters _counters = new();
}
