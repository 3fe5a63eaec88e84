using System.Collections;
using System.Collections.Concurrent;

namespace TelnoVik.Talk.Common.Data.Collections;

/// <summary>
/// Thread-safe set; enumeration does not lock and may or may not see concurrent changes.
/// </summary>
public class ConcurrentSet<T> : IReadOnlyCollection<T> where T : notnull
{
    private readonly ConcurrentDictionary<T, byte> _items = new();

    public int Count => _items.Count;

    public bool Add(T item) => _items.TryAdd(item, 0);

    public bool Remove(T item) => _items.TryRemove(item, out _);

    public bool Contains(T item) => _items.ContainsKey(item);

    public IEnumerator<T> GetEnumerator() => _items.Select(pair => pair.Key).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
