/*
 * Carries a rejection's status, wait time and reason as a Vostok throttling result; Dispose is
 * empty because the providers here hold no slot when they build one.
 */
using Vostok.Throttling;

namespace TelnoVik.Talk.Throttling.Internal;

internal class FailedResult : IThrottlingResult
{
    public FailedResult(Vostok.Throttling.ThrottlingStatus status, TimeSpan waitTime, string? rejectionReason)
    {
        Status = status;
        WaitTime = waitTime;
        RejectionReason = rejectionReason;
    }

    public Vostok.Throttling.ThrottlingStatus Status { get; }
    public TimeSpan WaitTime { get; }
    public string? RejectionReason { get; }

    public void Dispose()
    {
    }
}
