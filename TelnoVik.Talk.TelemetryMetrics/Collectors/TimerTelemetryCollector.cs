using TelnoVik.Talk.TelemetryMetrics.Counters;
using TelnoVik.Talk.TelemetryMetrics.Timers;

namespace TelnoVik.Talk.TelemetryMetrics.Collectors;

/// <summary>
/// Collects the total time per timer under one prefix; ToMetrics turns them into timer metrics.
/// </summary>
public abstract class TimerTelemetryCollector<TTimer> where TTimer : struct, Enum
{
    protected TimerTelemetryCollector(string prefix)
    {
        Prefix = prefix;
    }

    protected string Prefix { get; }

    public TelemetryTimer Measure(TTimer timer)
    {
        var key = ToKey(timer);
        return new TelemetryTimer(elapsed => _timers.Add(key, elapsed));
    }

    public virtual IEnumerable<TelemetryMetric> ToMetrics() =>
        _timers.Values.Select(t => TelemetryMetric.Create(Prefix, t.Key, t.Value, TelemetryMetricType.Timer));

    protected abstract string ToKey(TTimer timer);

    private readonly TelemetryCounters _timers = new();
}
