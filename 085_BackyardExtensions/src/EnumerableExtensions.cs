using System.Numerics;
using System.Runtime.CompilerServices;

namespace Backyard.Extensions;

/// <summary>
/// EnumerableExtensions
/// </summary>
public static class EnumerableExtensions
{
    /// <summary>
    /// Produce Cartesian Product of Sequences.
    /// </summary>
    /// <param name="first">The first.</param>
    /// <param name="second">The second.</param>
    /// <typeparam name="T1">The first type.</typeparam>
    /// <typeparam name="T2">The second type.</typeparam>
    /// <returns>A sequence.</returns>
    /// <remarks>
    /// https://en.wikipedia.org/wiki/Cartesian_product
    /// </remarks>
    public static IEnumerable<(T1, T2)> Product<T1, T2>(this IEnumerable<T1> first, IEnumerable<T2> second) 
        => first.SelectMany(_ => second, (left, right) => (left, right));

    /// <summary>
    /// Computes the median of values in the sequence.
    /// </summary>
    /// <typeparam name="T">The element type.</typeparam>
    /// <param name="source">Sequence to operate.</param>
    /// <returns>
    /// Median value.
    /// For odd count - return centered value.
    /// For even count - return average of two centered values.
    /// Exception is thrown if source is empty.
    /// </returns>
    public static double Median<T>(this IEnumerable<T> source) where T : struct, INumber<T>
    {
        ArgumentNullException.ThrowIfNull(source);

        var data = source.Where(v => !T.IsNaN(v)).ToArray().AsSpan();
        if (data.IsEmpty)
            throw new InvalidOperationException("Cannot calculate median of an empty sequence.");

        data.Sort(); // inplace, O(n log n)

        var centeredIndex = data.Length / 2;
        if (data.Length % 2 is not 0)
            return double.CreateChecked(data[centeredIndex]);

        var leftValue = double.CreateChecked(data[centeredIndex - 1]);
        var rightValue = double.CreateChecked(data[centeredIndex]);
        return (leftValue + rightValue) / 2.0;
    }

    /// <summary>
    /// A Median By.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="keySelector">The key selector.</param>
    /// <typeparam name="T">The source type.</typeparam>
    /// <typeparam name="TKey">The key type.</typeparam>
    /// <returns>A double.</returns>
    public static double MedianBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) where TKey : struct, INumber<TKey>
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(keySelector);
        return source.Select(keySelector).Median();
    }
}
