/*
 * Holds items in one LIFO stack per string key and pops from the key that a ThrottlingCounter
 * ranks first. Push finds or creates the key's container and retries while that container is being
 * retired. TryPop takes a snapshot of all containers and orders them by counter value, ascending
 * or descending, then by newest push. It retires a container it finds empty when no push is
 * pending. The outer _count tracks items across all keys and bounds TryPop's retry loop.
 */
using System.Collections.Concurrent;

namespace TelnoVik.Talk.Throttling;

internal class ConcurrentStackWithKeyBalancing<T>
{
    public ConcurrentStackWithKeyBalancing(ThrottlingCounter statistic)
    {
        _statistic = statistic;
    }

    public void Push(T item, string key)
    {
        var spinWait = new SpinWait();
        // A container marked removed refuses the push, so the loop spins until TryPop has taken it
        // out of the dictionary and GetOrAdd creates a fresh one.
        while (!_items.GetOrAdd(key, new StackContainer(key)).TryPush(item))
            spinWait.SpinOnce();

        Interlocked.Increment(ref _count);
    }

    public bool TryPop(out T result, bool descPriority = false)
    {
        result = default!;

        // Scans again while items are counted, since another thread may pop the item this scan
        // expected; returns false once the count is zero.
        while (_count > 0)
        {
            var list = _items.Values.ToList();

            foreach (var container in descPriority
                         ? list.OrderByDescending(x => _statistic.GetStat(x.Key)).ThenByDescending(x => x.LastUpdateDate)
                         : list.OrderBy(x => _statistic.GetStat(x.Key)).ThenByDescending(x => x.LastUpdateDate))
            {
                if (container.IsRemoved)
                {
                    continue;
                }

                if (container.TryPop(out var element))
                {
                    result = element;
                    Interlocked.Decrement(ref _count);
                    return true;
                }

                if (container.TrySetRemoved())
                {
                    _items.TryRemove(new KeyValuePair<string, StackContainer>(container.Key, container));
                }
            }
        }

        return false;
    }

    private class StackContainer
    {
        public StackContainer(string key)
        {
            Key = key;
        }

        public string Key { get; init; }

        public bool IsRemoved => _count < 0;


        public bool TryPush(T element)
        {
            if (_count < 0)
                return false;

            if (Interlocked.Increment(ref _count) > 0)
            {
                _stack.Push((LastUpdateDate, element));
                // The pushed tuple keeps the previous date, so after a pop LastUpdateDate goes
                // back to the push time of the new top, or 0 once empty.
                LastUpdateDate = DateTime.UtcNow.Ticks;
                return true;
            }
            return false;
        }

        public bool TryPop(out T item)
        {
            if (_stack.TryPop(out var element))
            {
                (LastUpdateDate, item) = element;
                Interlocked.Decrement(ref _count);
                return true;
            }

            item = default!;
            return false;
        }

        public bool TrySetRemoved()
        {
            // Succeeds only when no push is reserved or pending, that is when the count is 0;
            // int.MinValue keeps later TryPush increments negative so they fail.
            return Interlocked.CompareExchange(ref _count, int.MinValue, 0) == 0;
        }

        private readonly ConcurrentStack<(long timeStamp, T item)> _stack = new();

        public long LastUpdateDate;

        private volatile int _count;
    }

    private volatile int _count;
    private readonly ConcurrentDictionary<string, StackContainer> _items = new();

    private readonly ThrottlingCounter _statistic;
}
