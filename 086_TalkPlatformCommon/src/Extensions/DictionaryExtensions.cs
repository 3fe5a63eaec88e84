/*
 * Chainable dictionary helpers: the two adders skip null values and return the same dictionary,
 * and GetOrAdd fills a missing key only when it is read.
 */
namespace Talk.Platform.Common.Extensions;

public static class DictionaryExtensions
{
    public static Dictionary<TKey, TValue> AddIfNotExists<TKey, TValue>(
        this Dictionary<TKey, TValue> dictionary,
        TKey key,
        TValue value)
        where TKey : notnull
    {
        // TryAdd keeps an existing entry, so a duplicate key keeps its first value without
        // throwing.
        if (value != null)
        {
            dictionary.TryAdd(key, value);
        }

        return dictionary;
    }

    public static Dictionary<TKey, TValue> AddIfNotNull<TKey, TValue>(
        this Dictionary<TKey, TValue> dictionary,
        TKey key,
        TValue value)
        where TKey : notnull
    {
        // Add throws ArgumentException on a duplicate key.
        if (value != null)
        {
            dictionary.Add(key, value);
        }

        return dictionary;
    }

    public static TValue GetOrAdd<TKey, TValue>(
        this IDictionary<TKey, TValue> dictionary,
        TKey key,
        Func<TValue> defaultValueFactory)
    {
        if (!dictionary.TryGetValue(key, out TValue? value))
        {
            // The factory runs only when the key is missing.
            value = defaultValueFactory();
            dictionary.Add(key, value);
        }

        return value;
    }
}
