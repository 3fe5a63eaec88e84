/*
 * Compares elements by a key taken from each, treating two null keys as equal.
 */
namespace Backyard.Extensions;

public sealed class LambdaEqualityComparer<TElement, TKey>(Func<TElement, TKey> keySelector) : IEqualityComparer<TElement>
{
    private readonly Func<TElement, TKey> _keySelector = keySelector;

    public bool Equals(TElement x, TElement y)
    {
        var left = _keySelector(x);
        var right = _keySelector(y);

        if (left is null && right is null) return true;
        if (left is null || right is null) return false;
        return left.Equals(right);
    }

    /// <summary>
    /// Null keys hash to 0, matching Equals, where two null keys are equal.
    /// </summary>
    public int GetHashCode(TElement obj) => _keySelector(obj)?.GetHashCode() ?? default;
}
