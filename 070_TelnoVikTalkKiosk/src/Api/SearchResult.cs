/*
 * Holds a page of items, a count and a more-results flag; ToString prints only the count and the
 * flag.
 */
namespace TelnoVik.Talk.Kiosk.Api;

public class SearchResult<T>
{
    public SearchResult()
    {
        Items = [];
    }

    public required T[] Items { get; init; }

    public required int Count { get; init; }

    public required bool HasMore { get; init; }


    public override string ToString()
    {
        return $"{nameof(Count)}: {Count}, {nameof(HasMore)}: {HasMore}";
    }
}
