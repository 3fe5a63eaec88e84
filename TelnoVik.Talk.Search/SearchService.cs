/*
 * Base for searches whose subclass yields one or more MongoDB filters. GetFilter joins them into
 * one, logs it at debug level and hands it to the repository. Get pages with Offset and PageSize.
 */
using Backyard.Data;
using Microsoft.Extensions.Logging;
using MongoDB.Driver;
using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Search;

/// <summary>
/// Runs the subclass's filters against a repository; an entity matches when any of the filters
/// matches it.
/// </summary>
public abstract class SearchService<TRequest, TEntity> : ISearchService<TRequest, TEntity>
    where TRequest : SearchRequest
    where TEntity : class, IHasPrimaryKey<string>
{
    protected SearchService(IExtendedRepository<TEntity> repository, ILogger logger)
    {
        _repository = repository;
        _logger = logger;
    }

    /// <summary>
    /// Reads one item past the page to tell whether more follow.
    /// </summary>
    public async Task<SearchResult<TEntity>> Get(TRequest request)
    {
        var pageSize = request.PageSize ?? SearchRequest.DefaultPageSize;
        var filter = GetFilter(request);
        // For Offset 0 and page size 30 the query asks for 31 documents; if 31 come back, HasMore
        // is true and only 30 are returned.
        var found = (await _repository.Find(filter, new FindOptions<TEntity, TEntity>
        {
            Skip = request.Offset ?? 0,
            Limit = pageSize + 1,
        })).ToArray();

        var items = found.Take(pageSize).ToArray();
        return new SearchResult<TEntity>
        {
            Items = items,
            Count = items.Length,
            HasMore = found.Length > pageSize,
        };
    }

    /// <summary>
    /// Uses the same filter as Get but ignores Offset and PageSize, so it counts every match.
    /// </summary>
    public async Task<long> Count(TRequest request) => await _repository.Count(GetFilter(request));

    protected abstract IEnumerable<FilterDefinition<TEntity>> GetSearchFilters(TRequest request);

    private FilterDefinition<TEntity> GetFilter(TRequest request)
    {
        var filters = GetSearchFilters(request).ToArray();
        // A single filter is used as is rather than wrapped in an Or.
        var filter = filters.Length == 1 ? filters[0] : Builders<TEntity>.Filter.Or(filters);
        _logger.LogDebug("Поиск {entity} по фильтру {filter}", typeof(TEntity).Name, filter);
        return filter;
    }

    private readonly IExtendedRepository<TEntity> _repository;
    private readonly ILogger _logger;
}
