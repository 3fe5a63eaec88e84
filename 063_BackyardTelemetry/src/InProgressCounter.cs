/*
 * Process-wide count of requests in progress. Interlocked updates return the new value, which
 * SendRequestStart and SendRequestEnd report.
 */
using System.Threading;

namespace Backyard.Telemetry;

internal class InProgressCounter
{
    private volatile int _inProgress;

    private InProgressCounter() { }

    public static InProgressCounter Instance { get; } = new InProgressCounter();
    public int Increment() => Interlocked.Increment(ref _inProgress);
    public int Decrement() => Interlocked.Decrement(ref _inProgress);
}
