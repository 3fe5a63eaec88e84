using TelnoVik.Talk.Search;

namespace TelnoVik.Talk.Resources;

public record ResourceSearchRequest : SearchRequest
{
    public string DomainId { get; init; }

    /// <summary>
    /// The user the search is made for.
    /// </summary>
    public string MemberId { get; init; }

    public bool IncludeRemoved { get; init; }
}
