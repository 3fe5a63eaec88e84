/*
 * Throttles through one shared LifoPrioritySemaphore with capacityLimit slots and room for
 * queueLimit waiters, plus a per-key waiting limit. Two ThrottlingCounters track, per key, the
 * requests holding a slot and the requests waiting. The semaphore uses the first counter to serve
 * the least busy key first. A request either finishes synchronously, rejected or passed without
 * waiting, or awaits its waiter task. A passed result releases the slot and its execution count on
 * Dispose.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

using TelnoVik.Talk.Throttling.Internal;

using Vostok.Throttling;

namespace TelnoVik.Talk.Throttling;

public class PriorityThrottlingProvider<TPriority> : IPriorityThrottlingProvider<TPriority>
    where TPriority : struct, Enum
{
    private static readonly Stopwatch Watch = Stopwatch.StartNew();
    private static readonly IThrottlingResult FullQueueResult = new FailedResult(
        Vostok.Throttling.ThrottlingStatus.RejectedDueToFullQueue,
        waitTime: TimeSpan.Zero,
        rejectionReason: "Wait queue is full.");

    private readonly int _queueByKeyLimit;
    private readonly LifoPrioritySemaphore<TPriority> _semaphore;
    private readonly ThrottlingCounter _executionStatistic = new();

    /// <summary>Queue size by key</summary>
    private readonly ThrottlingCounter _queueStatistic = new();

    public PriorityThrottlingProvider(int capacityLimit, int queueLimit, int queueByKeyLimit)
    {
        _queueByKeyLimit = queueByKeyLimit;
        _semaphore = new LifoPrioritySemaphore<TPriority>(capacityLimit, queueLimit, _executionStatistic);
    }

    public async Task<IThrottlingResult> ThrottleAsync(TPriority priority, string key, TimeSpan? deadline)
    {
        if (string.IsNullOrEmpty(key))
            key = "default";

        return await ThrottleInternalAsync(priority, key, deadline).ConfigureAwait(false);
    }

    /// <returns>Null is returned when rate limit goes to queue.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private IThrottlingResult? TryAcquireImmediately(
        TPriority priority,
        string key,
        out Task<bool>? waitTask)
    {
        // Example: with queueByKeyLimit 2, a request is rejected once three requests of its key
        // are already waiting.
        if (_queueStatistic.GetStat(key) > _queueByKeyLimit)
        {
            waitTask = null;
            return FullQueueResult;
        }

        waitTask = _semaphore.WaitAsync(priority, key);

        // An incomplete task means the caller was queued; null sends it to the waiting path.
        if (!waitTask.IsCompleted)
            return null;

        // False here means the queue was full and no later-priority waiter could be replaced.
        if (!waitTask.Result)
            return FullQueueResult;

        return new PassedResult<TPriority>(
            _semaphore,
            _executionStatistic.CreateProgression(key),
            waitTime: TimeSpan.Zero);
    }

    private async Task<IThrottlingResult> ThrottleWithWaitingAsync(
        Task<bool> waitTask,
        string key,
        TimeSpan? deadline)
    {
        var waitStartTime = PriorityThrottlingProvider<TPriority>.Watch.Elapsed;
        // The waiting count is raised here, after the waiter was queued, and lowered in finally
        // whatever the outcome.
        var queueToken = _queueStatistic.CreateProgression(key);

        try
        {
            var waitResult = await waitTask.ConfigureAwait(false);
            var waitTime = PriorityThrottlingProvider<TPriority>.Watch.Elapsed - waitStartTime;

            // False means a higher-priority request took this waiter's place; no slot was granted,
            // so nothing is released.
            if (!waitResult)
            {
                return new FailedResult(
                    Vostok.Throttling.ThrottlingStatus.RejectedDueToFullQueue,
                    waitTime,
                    "Wait queue is full.");
            }

            // With a null deadline the lifted comparison is false, so no deadline rejection
            // happens.
            if (waitTime >= deadline)
            {
                // The slot was granted, so it must go back before rejecting.
                _semaphore.Release();

                return new FailedResult(
                    Vostok.Throttling.ThrottlingStatus.RejectedDueToDeadline,
                    waitTime,
                    $"Queue wait ({waitTime}) was longer than request deadline ({deadline}).");
            }

            return new PassedResult<TPriority>(
                _semaphore,
                _executionStatistic.CreateProgression(key),
                waitTime);
        }
        finally
        {
            queueToken?.Dispose();
        }
    }

    private Task<IThrottlingResult> ThrottleInternalAsync(
        TPriority priority,
        string key,
        TimeSpan? deadline)
    {
        var immediateResult = TryAcquireImmediately(priority, key, out var waitTask);

        // Synchronous outcomes are wrapped in an already completed task.
        return immediateResult is not null
            ? Task.FromResult(immediateResult)
            : ThrottleWithWaitingAsync(waitTask!, key, deadline);
    }
}
