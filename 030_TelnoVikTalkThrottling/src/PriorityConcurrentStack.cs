/*
 * Keeps one key-balanced stack per enum value, in Enum.GetValues order. TryPop serves the earliest
 * value that has an item. TryExchange evicts only from later values, scanning from the last down
 * to just after the caller's own value and taking from the key with the highest counter value. For
 * {High, Normal, Low}, a Normal caller may evict only Low, and a Low caller nothing.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

namespace TelnoVik.Talk.Throttling;

internal class PriorityConcurrentStack<TPriority, T>
    where TPriority : struct, Enum
{
    public PriorityConcurrentStack(ThrottlingCounter statistic)
    {
        _priorities = Enum.GetValues<TPriority>();

        foreach (var priority in Enum.GetValues<TPriority>())
        {
            _stacks[priority] = new ConcurrentStackWithKeyBalancing<T>(statistic);
        }
    }

    public bool TryPop([MaybeNullWhen(false)] out T result)
    {
        foreach (var priority in _priorities)
        {
            if (_stacks[priority].TryPop(out result))
            {
                return true;
            }
        }

        result = default!;
        return false;
    }

    public void Push(T item, TPriority priority, string key)
    {
        _stacks[priority].Push(item, key);
    }

    public bool TryExchange(T item, TPriority priority, string key, out T result)
    {
        result = default!;
        for (var i = _priorities.Length - 1; i > 0; i--)
        {
            if (_priorities[i].Equals(priority))
                break;
            if (_stacks[_priorities[i]].TryPop(out result, descPriority: true))
            {
                // The evicted item's queue place goes to the new item under its own priority and
                // key.
                Push(item, priority, key);
                return true;
            }
        }
        return false;
    }

    private readonly TPriority[] _priorities;
    private readonly Dictionary<TPriority, ConcurrentStackWithKeyBalancing<T>> _stacks = new();
}
