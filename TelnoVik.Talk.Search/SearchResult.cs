namespace TelnoVik.Talk.Search;

/// <summary>
/// One page of results: the items, their count and whether more pages follow.
/// </summary>
public class SearchResult<T>
{
    public required T[] Items { get; init; }

    public required int Count { get; init; }

    public required bool HasMore { get; init; }
}
