/*
 * Builds MongoDB filters from a search request, one for the domain and one for removal, for the
 * caller to combine with its own filters.
 */
using MongoDB.Driver;
using TelnoVik.Talk.Resources.Entities;

namespace TelnoVik.Talk.Resources.Extensions;

public static class ResourceSearchRequestExtensions
{
    /// <summary>
    /// Exact, case-sensitive match on the request's DomainId.
    /// </summary>
    public static FilterDefinition<T> ApplyDomainFilter<T>(this ResourceSearchRequest request)
        where T : Resource =>
        Builders<T>.Filter.Eq(r => r.DomainId, request.DomainId);

    /// <summary>
    /// Ne(true) also keeps documents without the flag.
    /// </summary>
    public static FilterDefinition<T> ApplyRemovedFilter<T>(this ResourceSearchRequest request)
        where T : Resource =>
        request.IncludeRemoved
            ? Builders<T>.Filter.Empty
            : Builders<T>.Filter.Ne(r => r.IsRemoved, true);
}
