/*
 * Passed result that holds a semaphore slot and a per-key execution count. Dispose lowers the
 * count and then releases the slot; exchanging the field to null means a repeated Dispose releases
 * the slot only once.
 */
using Vostok.Throttling;

namespace TelnoVik.Talk.Throttling.Internal;

public class PassedResult<TPriority> : IThrottlingResult
    where TPriority : struct, Enum
{
    public PassedResult(LifoPrioritySemaphore<TPriority> semaphore, IDisposable progressionToken, TimeSpan waitTime)
    {
        this.semaphore = semaphore;
        _progressionToken = progressionToken;
        WaitTime = waitTime;
    }

    public void Dispose()
    {
        _progressionToken.Dispose();
        Interlocked.Exchange(ref semaphore, null)?.Release();
    }

    public Vostok.Throttling.ThrottlingStatus Status => Vostok.Throttling.ThrottlingStatus.Passed;
    public string? RejectionReason => null;
    public TimeSpan WaitTime { get; }

    private LifoPrioritySemaphore<TPriority>? semaphore;
    private readonly IDisposable _progressionToken;
}
