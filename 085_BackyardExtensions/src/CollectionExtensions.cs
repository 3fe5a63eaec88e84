using System.Diagnostics.CodeAnalysis;

namespace Backyard.Extensions;

/// <summary>
/// Provides extensions for .NET collections.
/// </summary>
public static class CollectionExtensions
{
    /// <summary>
    /// Adds to end of collection the <paramref name="source"/>.
    /// </summary>
    /// <typeparam name="T">Type of entry.</typeparam>
    /// <param name="collection">The collection, to which need to add the <paramref name="source"/>.</param>
    /// <param name="source">The data to add to <paramref name="collection"/>.</param>
    public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> source)
    {
        // Lets a List grow its capacity once, instead of once per element where it can.
        if (collection is List<T> list)
        {
            list.AddRange(source);
            return;
        }

        foreach (var value in source)
            collection.Add(value);
    }

    /// <summary>
    /// Adds to end of collection the <paramref name="source"/>.
    /// </summary>
    /// <typeparam name="T">Type of entry.</typeparam>
    /// <param name="collection">The collection, to which need to add the <paramref name="source"/>.</param>
    /// <param name="source">The data to add to <paramref name="collection"/>.</param>
    public static void AddRange<T>(this ICollection<T> collection, params ReadOnlySpan<T> source)
    {
        // Adding an empty span never touches the collection.
        if (source.IsEmpty)
            return;

        if (collection is List<T> list)
        {
            // Fully qualified because an unqualified call would resolve to this class, which has
            // the same name.
            System.Collections.Generic.CollectionExtensions.AddRange(list, source);
            return;
        }

        foreach (var value in source)
            collection.Add(value);
    }
}
