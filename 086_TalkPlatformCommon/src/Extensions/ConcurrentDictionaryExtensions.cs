/*
 * Removes one value from the immutable array stored under a key without locking. It builds a copy
 * without the value and stores it only if the array is still the one it read; otherwise it
 * retries. When the last value goes, the key itself is removed.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;

namespace Talk.Platform.Common.Extensions;

public static class ConcurrentDictionaryExtensions
{
    public static void SafeRemove<TKey, TValue>(
        this ConcurrentDictionary<TKey, ImmutableArray<TValue>> concurrentDictionary, TKey key, TValue value)
    {
        while (true)
        {
            if (!concurrentDictionary.TryGetValue(key, out var items))
            {
                break;
            }

            if (!items.Any())
            {
                break;
            }

            // If the value is absent, Remove returns the same array and the update below succeeds
            // with no change.
            var updated = items.Remove(value);

            if (updated.Any())
            {
                if (!concurrentDictionary.TryUpdate(key, updated, items))
                {
                    continue;
                }

                break;
            }

            // Removes the key only while it still maps to the array read above; otherwise loops
            // and rereads.
            if (concurrentDictionary.TryRemove(new KeyValuePair<TKey, ImmutableArray<TValue>>(key, items)))
            {
                break;
            }
        }
    }
}
