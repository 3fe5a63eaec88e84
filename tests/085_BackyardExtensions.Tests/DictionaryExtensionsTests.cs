/*
 * Tests for GetOrAdd and AddOrUpdate extension overloads, including through an alternate span
 * lookup. They check that a throwing factory adds no key, and that a factory that resizes the same
 * dictionary still has its computed value stored.
 */
using Backyard.Extensions;

namespace Backyard.Extensions.Tests;

public class DictionaryExtensionsTests
{
    [Fact]
    public void ThrowingFactory_LeavesKeyAbsent()
    {
        var dict = new Dictionary<string, int>();
        Func<string, int> fail = _ => throw new InvalidOperationException();

        Assert.Throws<InvalidOperationException>(() => dict.GetOrAdd("a", fail));
        Assert.Throws<InvalidOperationException>(() => dict.GetOrAdd("b", (k, _) => fail(k), 0));
        Assert.Throws<InvalidOperationException>(() => dict.AddOrUpdate("c", fail, (_, v) => v));
        Assert.Throws<InvalidOperationException>(() => dict.GetAlternateLookup<ReadOnlySpan<char>>().GetOrAdd("d", _ => fail("")));

        Assert.Empty(dict);
    }

    [Fact]
    public void FactoryAddingToSameDictionary_KeepsComputedValue()
    {
        var dict = new Dictionary<string, int>();
        // Adds Capacity + 1 entries, keyed by the current count, so the dictionary must resize
        // while a factory is still running.
        int Grow(int value)
        {
            for (var i = dict.Capacity; i >= 0; i--)
                dict.Add(dict.Count.ToString(), 0);
            return value;
        }

        dict.GetOrAdd("a", _ => Grow(1));
        dict.GetOrAdd("b", (_, v) => Grow(v), 2);
        dict.AddOrUpdate("c", _ => Grow(3), (_, v) => v);
        // Updates "c" from 3 to Grow(3 + 1), hence the 4 expected below.
        dict.AddOrUpdate("c", 0, (_, v) => Grow(v + 1));
        dict.GetAlternateLookup<ReadOnlySpan<char>>().GetOrAdd("e", _ => Grow(5));

        Assert.Equal([1, 2, 4, 5], new[] { dict["a"], dict["b"], dict["c"], dict["e"] });
    }
}
