/*
 * Async semaphore whose count goes below zero by the number of queued waiters. Waiters are kept
 * per priority and key in a PriorityConcurrentStack, newest first within a key. WaitAsync grants a
 * slot at once or queues the caller. Once the queue has reached maxQueueSize it instead replaces a
 * waiter of a later priority and completes that one with false. Release hands its slot to a popped
 * waiter on the thread pool.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace TelnoVik.Talk.Throttling;

public class LifoPrioritySemaphore<TPriority>
    where TPriority : struct, Enum
{
    private static readonly Task<bool> CompletedTrue = Task.FromResult(true);
    private static readonly Task<bool> CompletedFalse = Task.FromResult(false);

    private readonly WaitCallback signalDeferredWaiterCallback;
    private readonly WaitCallback signalWaiterCallback;
    private readonly PriorityConcurrentStack<TPriority, TaskCompletionSource<bool>> waiters;

    private volatile int currentCount;
    private readonly int _maxQueueSize;

    public LifoPrioritySemaphore(
        int initialCount,
        int maxQueueSize,
        ThrottlingCounter statistic)
    {
        if (initialCount < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(initialCount), $"Initial count must not be negative, but was '{initialCount}'.");
        }

        currentCount = initialCount;
        _maxQueueSize = maxQueueSize;

        waiters = new PriorityConcurrentStack<TPriority, TaskCompletionSource<bool>>(statistic);

        /* It's more performant to use pre-defined delegates. */
        signalWaiterCallback = waiter => ((TaskCompletionSource<bool>)waiter!).TrySetResult(true);
        signalDeferredWaiterCallback = continuation => SignalDeferredWaiter();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Task<bool> WaitAsync(TPriority priority, string key)
    {
        var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        // Example: maxQueueSize 3 and count -3 mean three waiters; the caller can only take the
        // place of a later-priority waiter, whose task then returns false, and the count is
        // unchanged.
        if (currentCount <= -_maxQueueSize)
        {
            if (waiters.TryExchange(tcs, priority, key, out var popped))
            {
                popped.SetResult(false);
                return tcs.Task;
            }
            return CompletedFalse;
        }

        // The decrement comes before the push, leaving a short window in which the count shows a
        // waiter the stack does not hold yet.
        if (Interlocked.Decrement(ref currentCount) >= 0)
        {
            return CompletedTrue;
        }

        waiters.Push(tcs, priority, key);
        return tcs.Task;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Release()
    {
        // A previous value below zero means someone was queued, so the slot passes to them instead
        // of staying free.
        if (Interlocked.Increment(ref currentCount) - 1 < 0)
        {
            SignalWaiter();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void SignalWaiter()
    {
        if (waiters.TryPop(out var waiter))
        {
            ThreadPool.UnsafeQueueUserWorkItem(signalWaiterCallback, waiter);
        }
        else
        {
            // No waiter yet means its push is still in flight; the callback spins until it
            // appears.
            ThreadPool.UnsafeQueueUserWorkItem(signalDeferredWaiterCallback, null);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void SignalDeferredWaiter()
    {
        TaskCompletionSource<bool>? waiter;
        /* Other threads must finish their pushes. */
        var spinWait = new SpinWait();
        while (!waiters.TryPop(out waiter))
            spinWait.SpinOnce();

        waiter.TrySetResult(true);
    }
}
