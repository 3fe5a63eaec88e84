/*
 * Puts a local gate in front of another IPriorityThrottlingProvider. Each (priority, key) pair
 * gets its own LockFreeLifoSemaphore sized by that priority's InFlightLimit, plus a waiting count
 * capped by QueueLimit. A request takes a local slot, at once or after queueing, then calls the
 * inner provider with whatever deadline is left. The slot stays held only while the inner result
 * has passed and returns when that result is disposed; each failing branch that holds a slot
 * releases it before building its result. Empty or null keys share the "default" key.
 */
using System.Collections.Concurrent;
using System.Diagnostics;

using TelnoVik.Talk.Throttling.Internal;

using Vostok.Throttling;

namespace TelnoVik.Talk.Throttling;

public class LayeredPriorityThrottlingProvider<TPriority> : IPriorityThrottlingProvider<TPriority>
    where TPriority : struct, Enum
{
    private readonly IPriorityThrottlingProvider<TPriority> _innerProvider;
    private readonly IReadOnlyDictionary<TPriority, PriorityQuota> _priorityQuotas;
    private readonly ConcurrentDictionary<(TPriority Priority, string Key), EndpointThrottleState> _states = new();
    private readonly Stopwatch _watch = Stopwatch.StartNew();

    public LayeredPriorityThrottlingProvider(
        IPriorityThrottlingProvider<TPriority> innerProvider,
        IReadOnlyDictionary<TPriority, PriorityQuota> priorityQuotas)
    {
        ArgumentNullException.ThrowIfNull(innerProvider);
        ArgumentNullException.ThrowIfNull(priorityQuotas);

        _innerProvider = innerProvider;
        // Keeps only the quotas for defined enum values and throws if any is missing or out of
        // range.
        _priorityQuotas = ValidatePriorityQuotas(priorityQuotas);
    }

    public async Task<IThrottlingResult> ThrottleAsync(TPriority priority, string key, TimeSpan? deadline)
    {
        key = string.IsNullOrEmpty(key) ? "default" : key;

        // Throws KeyNotFoundException for a value outside the enum's defined values, since
        // validation copied only those.
        var priorityQuota = _priorityQuotas[priority];
        // The factory may run more than once under contention, but only one state per pair is
        // stored and shared.
        var state = _states.GetOrAdd((priority, key), CreateEndpointThrottleState, priorityQuota);

        var waitStartTime = _watch.Elapsed;

        // Fast path: a free local slot means no local wait, so the whole deadline passes on.
        if (state.Semaphore.TryEnter())
        {
            return await EnterInnerThrottlingAsync(
                state.Semaphore,
                priority,
                key,
                deadline,
                localWaitTime: TimeSpan.Zero).ConfigureAwait(false);
        }

        // Reserve a queue place first and undo it on overflow; e.g. with QueueLimit 2 the third
        // concurrent waiter sees 3 and is rejected, and QueueLimit 0 rejects every waiter.
        var queuedCount = Interlocked.Increment(ref state.LocalQueued);
        if (queuedCount > priorityQuota.QueueLimit)
        {
            Interlocked.Decrement(ref state.LocalQueued);

            return new FailedResult(
                Vostok.Throttling.ThrottlingStatus.RejectedDueToFullQueue,
                waitTime: TimeSpan.Zero,
                rejectionReason: "Local wait queue is full.");
        }

        // Waits without the deadline; elapsed time is checked only after a slot is granted, so the
        // slot must be released on rejection.
        await state.Semaphore.WaitAsync().ConfigureAwait(false);

        var localWaitTime = _watch.Elapsed - waitStartTime;
        Interlocked.Decrement(ref state.LocalQueued);

        // A null deadline never rejects here.
        if (deadline is not null && localWaitTime >= deadline)
        {
            state.Semaphore.Release();

            return new FailedResult(
                Vostok.Throttling.ThrottlingStatus.RejectedDueToDeadline,
                localWaitTime,
                $"Local queue wait ({localWaitTime}) was longer than request deadline ({deadline}).");
        }

        return await EnterInnerThrottlingAsync(
            state.Semaphore,
            priority,
            key,
            deadline,
            localWaitTime).ConfigureAwait(false);
    }

    private static EndpointThrottleState CreateEndpointThrottleState(
        (TPriority Priority, string Key) key,
        PriorityQuota quota)
    {
        return new EndpointThrottleState(new LockFreeLifoSemaphore(quota.InFlightLimit));
    }

    private async Task<IThrottlingResult> EnterInnerThrottlingAsync(
        LockFreeLifoSemaphore semaphore,
        TPriority priority,
        string key,
        TimeSpan? deadline,
        TimeSpan localWaitTime)
    {
        // Example: a 300 ms deadline after a 120 ms local wait leaves 180 ms for the inner
        // provider, and null stays null. A zero or negative deadline fails here even on the fast
        // path.
        var remainingDeadline = GetRemainingDeadline(deadline, localWaitTime);

        if (remainingDeadline is { } value && value <= TimeSpan.Zero)
        {
            semaphore.Release();

            return new FailedResult(
                Vostok.Throttling.ThrottlingStatus.RejectedDueToDeadline,
                localWaitTime,
                $"Local queue wait ({localWaitTime}) was longer than request deadline ({deadline}).");
        }

        IThrottlingResult innerResult;

        // If the inner call throws, the local slot is returned and the exception propagates.
        try
        {
            innerResult = await _innerProvider
                .ThrottleAsync(priority, key, remainingDeadline)
                .ConfigureAwait(false);
        }
        catch
        {
            semaphore.Release();
            throw;
        }

        if (innerResult.Status != Vostok.Throttling.ThrottlingStatus.Passed)
        {
            semaphore.Release();

            // Within this result, the semaphore should be released only if 
            // the inner limits failed. Otherwise, the semaphore should be
            // released after all pending operations are completed (Dispose).
            return new LayeredThrottlingResult(innerResult, localWaitTime, releaseAction: null);
        }

        // The passed result owns the local slot; its Dispose disposes the inner result and then
        // releases.
        return new LayeredThrottlingResult(innerResult, localWaitTime, semaphore.Release);
    }

    private IReadOnlyDictionary<TPriority, PriorityQuota> ValidatePriorityQuotas(
        IReadOnlyDictionary<TPriority, PriorityQuota> priorityQuotas)
    {
        var result = new Dictionary<TPriority, PriorityQuota>();
        // Enum.GetValues lists every defined value; extra keys in the input are ignored.
        var priorities = Enum.GetValues<TPriority>();

        foreach (var priority in priorities)
        {
            if (!priorityQuotas.TryGetValue(priority, out var quota))
            {
                throw new InvalidOperationException($"Priority quota for '{priority}' is not configured.");
            }

            if (quota.InFlightLimit <= 0)
            {
                throw new InvalidOperationException(
                    $"Priority '{priority}' must have positive in-flight limit.");
            }

            if (quota.QueueLimit < 0)
            {
                throw new InvalidOperationException(
                    $"Priority '{priority}' must have non-negative queue limit.");
            }

            result[priority] = quota;
        }

        return result;
    }

    private static TimeSpan? GetRemainingDeadline(TimeSpan? deadline, TimeSpan waitTime)
    {
        return deadline is null
            ? null
            : deadline.Value - waitTime;
    }

    /// <summary>
    /// Local gate for one (priority, key) pair; LocalQueued is changed with Interlocked and counts
    /// requests waiting on Semaphore.
    /// </summary>
    private sealed class EndpointThrottleState
    {
        public EndpointThrottleState(LockFreeLifoSemaphore semaphore)
        {
            Semaphore = semaphore;
        }

        public LockFreeLifoSemaphore Semaphore { get; }

        public int LocalQueued;
    }
}
