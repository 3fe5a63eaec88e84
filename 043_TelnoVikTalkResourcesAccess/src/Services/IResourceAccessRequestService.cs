/*
 * Declares access request operations for one resource type. It lists or fetches requests, adds one
 * for a user, checks or deletes requests for given users, and removes expired ones.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoVik.Talk.Resources.Services;

namespace TelnoVik.Talk.Resources.Access.Services;

public interface IResourceAccessRequestService : IResourceServiceBase
{
    Task<IReadOnlyCollection<ResourceAccessRequest>> GetAccessRequests(string domainId, string resourceKey);
    Task<ResourceAccessRequest?> GetAccessRequest(string requestId);
    Task<bool> TryAddAccessRequest(string domainId, string resourceKey, string userId);
    Task DeleteAccessRequests(string domainId, string resourceKey, IEnumerable<string> userIds);
    Task<bool> HasAccessRequests(string domainId, string resourceKey, IEnumerable<string> userIds);
    Task DeleteExpiredAccessRequests();
}
