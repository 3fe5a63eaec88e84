/*
 * Pages and counts entities that match a search request.
 */
namespace TelnoVik.Talk.Search;

public interface ISearchService<in TRequest, TEntity>
    where TRequest : SearchRequest
{
    Task<SearchResult<TEntity>> Get(TRequest request);
    Task<long> Count(TRequest request);
}
