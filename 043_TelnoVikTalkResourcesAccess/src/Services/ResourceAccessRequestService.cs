/*
 * Stores, queries and removes resource access requests through a shared repository, one resource
 * type per subclass. A subclass supplies ResourceType and AccessRequestExpiration. Every query
 * except GetAccessRequest also filters on ResourceType, so subclasses sharing the repository do
 * not see or delete each other's requests. DeleteExpiredAccessRequests removes requests that are
 * older than the subclass's expiration.
 */
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Resources.Services;

namespace TelnoVik.Talk.Resources.Access.Services;

using System.Linq.Expressions;

using Backyard.Data.Extensions;

public abstract class ResourceAccessRequestService : IResourceServiceBase, IResourceAccessRequestService
{
    private readonly IExtendedRepository<ResourceAccessRequest> _accessRequests;
    /// <summary>
    /// Age after which DeleteExpiredAccessRequests removes a request of this ResourceType.
    /// </summary>
    protected abstract TimeSpan AccessRequestExpiration { get; }

    protected ResourceAccessRequestService(IExtendedRepository<ResourceAccessRequest> accessRequests)
    {
        _accessRequests = accessRequests;
    }

    /// <summary>
    /// Returns matching requests with the oldest first, or an empty list when none match.
    /// </summary>
    public async Task<IReadOnlyCollection<ResourceAccessRequest>> GetAccessRequests(string domainId, string resourceKey) =>
        await _accessRequests.GetAll()
                             .Where(r => r.DomainId == domainId &&
                                         r.ResourceKey == resourceKey &&
                                         r.ResourceType == ResourceType)
                             .OrderBy(r => r.CreatedDate)
                             .ToListAsync();

    /// <summary>
    /// Looks up by RequestId alone, without checking domain or resource type.
    /// </summary>
    public async Task<ResourceAccessRequest?> GetAccessRequest(string requestId) =>
        await _accessRequests.GetAll()
                             .FirstOrDefaultAsync(r => r.RequestId == requestId);

    /// <summary>
    /// Returns the repository's TryAdd result, so false means the new request was not stored.
    /// </summary>
    public async Task<bool> TryAddAccessRequest(string domainId, string resourceKey, string userId)
    {
        var newAccessRequest = new ResourceAccessRequest
        {
            DomainId = domainId,
            RequestId = Guid.NewGuid().ToString(),
            ResourceKey = resourceKey,
            RequesterUserId = userId,
            CreatedDate = DateTime.UtcNow,
            ResourceType = ResourceType,
        };

        // Id is left as an empty string, and CreatedDate is UTC so it compares consistently with
        // the expiry threshold.
        return await _accessRequests.TryAdd(newAccessRequest);
    }

    public async Task DeleteAccessRequests(string domainId, string resourceKey, IEnumerable<string> userIds) =>
        await _accessRequests.DeleteAllAsync(r => r.DomainId == domainId &&
                                                  r.ResourceKey == resourceKey &&
                                                  r.ResourceType == ResourceType &&
                                                  userIds.Contains(r.RequesterUserId));

    /// <summary>
    /// True if at least one matching request exists for any of the given users; an empty userIds
    /// list yields false.
    /// </summary>
    public async Task<bool> HasAccessRequests(string domainId, string resourceKey, IEnumerable<string> userIds) =>
        await _accessRequests.Count(MongoDB.Driver.Builders<ResourceAccessRequest>.Filter.Where(r => r.DomainId == domainId &&
                                                                                                     r.ResourceKey == resourceKey &&
                                                                                                     r.ResourceType == ResourceType &&
                                                                                                     userIds.Contains(r.RequesterUserId))) > 0;

    public async Task DeleteExpiredAccessRequests()
    {
        // With a seven-day expiration, a request created eight days ago falls before the threshold
        // and is deleted, while one created six days ago is kept.
        var expirationThreshold = DateTime.UtcNow - AccessRequestExpiration;

        await _accessRequests.DeleteAllAsync(r => r.ResourceType == ResourceType &&
                                                  r.CreatedDate < expirationThreshold);
    }

    public abstract ResourceType ResourceType { get; }
}
