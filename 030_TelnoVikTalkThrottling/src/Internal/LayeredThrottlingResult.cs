/*
 * Wraps the inner provider's result, passing its status and reason through and adding the local
 * queue wait to its WaitTime. Dispose disposes the inner result first and runs the local release
 * in finally, so the local slot returns even if the inner Dispose throws.
 */
using Vostok.Throttling;

namespace TelnoVik.Talk.Throttling.Internal;

internal sealed class LayeredThrottlingResult : IThrottlingResult
{
    public LayeredThrottlingResult(
        IThrottlingResult innerResult,
        TimeSpan localWaitTime,
        Action? releaseAction)
    {
        _innerResult = innerResult;
        _localWaitTime = localWaitTime;
        _releaseAction = releaseAction;
    }

    public Vostok.Throttling.ThrottlingStatus Status
    {
        get { return _innerResult.Status; }
    }

    public string? RejectionReason
    {
        get { return _innerResult.RejectionReason; }
    }

    public TimeSpan WaitTime
    {
        // Example: a 40 ms local wait plus a 10 ms inner wait reports 50 ms.
        get { return _localWaitTime + _innerResult.WaitTime; }
    }

    public void Dispose()
    {
        var action = Interlocked.Exchange(ref _releaseAction, null);

        try
        {
            _innerResult.Dispose();
        }
        finally
        {
            action?.Invoke();
        }
    }

    private readonly IThrottlingResult _innerResult;
    private readonly TimeSpan _localWaitTime;

    /// <summary>
    ///  Exchange-protected and called once. Returns the permit of the local semaphore.
    /// </summary>
    private Action? _releaseAction;
}
