using System.Collections.Concurrent;

namespace TelnoVik.Talk.TelemetryMetrics.Counters;

/// <summary>
/// Sums per key, safe for concurrent adds.
/// </summary>
public class TelemetryCounters
{
    public void Add(string key, long value) => _values.AddOrUpdate(key, value, (_, current) => current + value);

    public IEnumerable<KeyValuePair<string, long>> Values => _values;

    private readonly ConcurrentDictionary<string, long> _values = new();
}
