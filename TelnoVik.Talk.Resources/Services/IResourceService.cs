using TelnoVik.Talk.Common.Pagination;
using TelnoVik.Talk.Common.Pagination.HashEvaluator;

namespace TelnoVik.Talk.Resources.Services;

public interface IResourceService : IResourceServiceBase
{
    /// <summary>
    /// One page of the listed resources that the user may reach; pass the previous page's token, or
    /// null for the first page.
    /// </summary>
    Task<ProtectedPage<IResource>> GetAccessibleForUser(string domainId, IReadOnlyCollection<string> keys, string userId, int take, string? pageTokenString = null, IHashEvaluator? hashEvaluator = null);

    Task<IReadOnlyCollection<IResource>> Get(string domainId, IReadOnlyCollection<string> keys);

    Task<IResource> Get(string domainId, string key);
}
