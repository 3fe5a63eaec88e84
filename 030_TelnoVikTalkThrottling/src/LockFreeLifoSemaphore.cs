using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace TelnoVik.Talk.Throttling;

/// <summary>
/// Semaphore that wakes the newest waiter first. A negative count means the number of waiting
/// callers.
/// </summary>
public sealed class LockFreeLifoSemaphore
{
    private static readonly Task<bool> CompletedTrue = Task.FromResult(true);

    private readonly ConcurrentStack<TaskCompletionSource<bool>> _waiters = new();

    private int _currentCount;

    public LockFreeLifoSemaphore(int initialCount)
    {
        if (initialCount < 0)
        {
            throw new ArgumentOutOfRangeException(
                nameof(initialCount),
                "Initial count must not be negative.");
        }

        _currentCount = initialCount;
    }

    public bool TryEnter()
    {
        int current;

        do
        {
            current = Volatile.Read(ref _currentCount);

            // Never takes the count below zero, so a failed TryEnter leaves no trace.
            if (current <= 0)
            {
                return false;
            }
        }
        while (Interlocked.CompareExchange(ref _currentCount, current - 1, current) != current);

        return true;
    }

    public Task<bool> WaitAsync()
    {
        if (TryEnter())
        {
            return CompletedTrue;
        }

        /*
         * Important:
         * RunContinuationsAsynchronously prevents the releasing thread from
         * synchronously executing continuations that need the same semaphore.
         */
        var tcs = new TaskCompletionSource<bool>(
            TaskCreationOptions.RunContinuationsAsynchronously);

        // The push comes before the decrement, so a releaser that sees a negative count can always
        // find this waiter eventually.
        _waiters.Push(tcs);

        /*
         * After changing the stack, compensate the decrement so the semaphore state
         * remains semantically correct even if the release slightly precedes the push.
         */
        if (Interlocked.Decrement(ref _currentCount) >= 0)
        {
            // The decrement found a free permit. Signalling pops some waiter, maybe this one, so
            // the permit is not lost.
            SignalWaiter();
        }

        return tcs.Task;
    }

    public void Release()
    {
        if (Interlocked.Increment(ref _currentCount) - 1 < 0)
        {
            SignalWaiter();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void SignalWaiter()
    {
        var spinWait = new SpinWait();

        while (true)
        {
            if (_waiters.TryPop(out var waiter))
            {
                waiter.TrySetResult(true);
                return;
            }

            /*
             * There is a small window between atomically changing the count
             * and actually pushing the waiter. If the count is no longer negative,
             * the unfinished waiter itself can enter the semaphore.
             */
            if (Volatile.Read(ref _currentCount) >= 0)
            {
                return;
            }

            /*
             * We are committed to pairing with a negative count. Waiting is usually
             * limited to the short push window.
             */
            spinWait.SpinOnce();
        }
    }
}
