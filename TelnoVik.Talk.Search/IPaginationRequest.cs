namespace TelnoVik.Talk.Search;

/// <summary>
/// A request for one page of at most Take items; PageTokenString is the token of the previous page,
/// null for the first.
/// </summary>
public interface IPaginationRequest
{
    int Take { get; }
    string? PageTokenString { get; }
}
