using System.Diagnostics;

namespace TelnoVik.Talk.TelemetryMetrics.Timers;

/// <summary>
/// Adds the time from its creation to its disposal to the total of one timer key.
/// </summary>
public sealed class TelemetryTimer : IDisposable
{
    public TelemetryTimer(Action<long> addElapsedMilliseconds)
    {
        _addElapsedMilliseconds = addElapsedMilliseconds;
    }

    public void Dispose()
    {
        if (!_stopwatch.IsRunning)
            return;
        _stopwatch.Stop();
        _addElapsedMilliseconds(_stopwatch.ElapsedMilliseconds);
    }

    private readonly Action<long> _addElapsedMilliseconds;
    private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
}
