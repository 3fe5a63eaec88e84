namespace TelnoVik.Talk.Kiosk.Api;

/// <summary>
/// Marks a search request field that filters a query.
/// </summary>
public interface ISearchRequestProperty
{
}
