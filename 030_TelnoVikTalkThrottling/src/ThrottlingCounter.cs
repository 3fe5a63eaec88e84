/*
 * Keeps an atomic per-key count of operations in progress. CreateProgression raises a key's count
 * and its token lowers it on Dispose. GetStat reads the count and gives 0 for a key never seen.
 * Counters stay in the map once created.
 */
using System.Collections.Concurrent;

namespace TelnoVik.Talk.Throttling;

public class ThrottlingCounter
{
    public IDisposable CreateProgression(string key)
    {
        return new ProgressionToken(_counters.GetOrAdd(key, new Counter()));
    }

    public int GetStat(string key)
    {
        return !_counters.TryGetValue(key, out var counter)
            ? 0
            : counter.Count;
    }

    private ConcurrentDictionary<string, Counter> _counters = new();

    private class ProgressionToken : IDisposable
    {
        public ProgressionToken(Counter counter)
        {
            _counter = counter;
            counter.Increment();
        }

        public void Dispose()
        {
            _counter.Decrement();
        }

        private readonly Counter _counter;
    }
}
