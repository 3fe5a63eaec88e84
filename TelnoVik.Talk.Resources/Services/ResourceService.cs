/*
 * Generic base for reading one resource type from a repository: subclasses supply the entity type
 * and ResourceType, and the constructor takes the repository and pagination service. Each query
 * filters by domain, the given keys and the removal flag. GetAccessibleForUser pages by creation
 * date and then drops entities the user cannot reach. The two Get overloads are explicit interface
 * members, so callers reach them only through IResourceService.
 */
using Backyard.Data;
using Backyard.Data.Extensions;
using TelnoVik.Talk.Common.Pagination;
using TelnoVik.Talk.Common.Pagination.HashEvaluator;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Resources.Entities;

namespace TelnoVik.Talk.Resources.Services;

/// <summary>
/// Reads stored resources of one type; removed resources are never returned.
/// </summary>
public abstract class ResourceService<T> : IResourceService
    where T : Resource, IHasPrimaryKey<string>
{
    protected ResourceService(IExtendedRepository<T> repository, IPaginationService<T> paginationService)
    {
        _repository = repository;
        _paginationService = paginationService;
    }

    public abstract ResourceType ResourceType { get; }

    /// <summary>
    /// Pages the listed resources newest first; those the user may not reach are left out of the
    /// page, so a page may hold fewer than take.
    /// </summary>
    public virtual async Task<ProtectedPage<IResource>> GetAccessibleForUser(string domainId, IReadOnlyCollection<string> keys, string userId, int take, string? pageTokenString = null, IHashEvaluator? hashEvaluator = null)
    {
        var query = _repository.GetAll()
                               .Where(r => r.DomainId == domainId && keys.Contains(r.Key) && !r.IsRemoved);
        // A null token is passed as an empty string to mean the first page; CreatedDate is the
        // sort key.
        var pageToken = _paginationService.CreatePageToken(pageTokenString ?? string.Empty, r => r.CreatedDate, false);
        var pageBuilder = _paginationService.CreatePageBuilder(query, pageToken, take, false);
        if (hashEvaluator != null)
            pageBuilder = pageBuilder.WithHashEvaluator(hashEvaluator);

        var page = await pageBuilder.GetPage();
        // Access is filtered after paging, so the next and previous tokens still follow the
        // unfiltered sequence, and a page may be empty even though more pages follow.
        return new ProtectedPage<IResource>(page.Entities.Where(r => r.IsAccessibleToUser(userId)).ToArray<IResource>(), page.NextPageToken, page.PrevPageToken);
    }

    async Task<IReadOnlyCollection<IResource>> IResourceService.Get(string domainId, IReadOnlyCollection<string> keys) =>
        await _repository.GetAll()
                         .Where(r => r.DomainId == domainId && keys.Contains(r.Key) && !r.IsRemoved)
                         .ToListAsync();

    /// <summary>
    /// Yields null when no live resource has that key, since FirstOrDefaultAsync returns the
    /// default.
    /// </summary>
    async Task<IResource> IResourceService.Get(string domainId, string key) =>
        await _repository.GetAll()
                         .Where(r => r.DomainId == domainId && r.Key == key && !r.IsRemoved)
                         .FirstOrDefaultAsync();

    private readonly IExtendedRepository<T> _repository;
    private readonly IPaginationService<T> _paginationService;
}
