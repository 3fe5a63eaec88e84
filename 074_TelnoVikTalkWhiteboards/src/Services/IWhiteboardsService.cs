/*
 * Defines the whiteboard service contract on top of the generic search service for
 * WhiteboardSearchRequest and Whiteboard, adding creation, cloning, ownership and rights changes,
 * deletion, lookups, counts and date stamping. Most members take a domain id or a UserDomain to
 * scope the work, while several take only keys or user ids. The write methods return a plain Task,
 * so callers learn the outcome only through completion or an exception.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using TelnoVik.Talk.Common.Pagination;
using TelnoVik.Talk.Common.Pagination.HashEvaluator;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Resources;
using TelnoVik.Talk.Resources.Access.LinkAccess;
using TelnoVik.Talk.Search;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Models;

namespace TelnoVik.Talk.Whiteboards.Services
{
    public interface IWhiteboardsService : ISearchService<WhiteboardSearchRequest, Whiteboard>
    {
        Task Update(Whiteboard whiteboard);
        /// <summary>
        /// Batch overload: it takes several keys together with one user reference and user type,
        /// rather than a whole Whiteboard object as the overload above does.
        /// </summary>
        Task Update(string domainId, string[] keys, ResourceUserRef user, ResourceUserType userType);
        Task UpdateUserRights(string domainId, string key, string[] newUserIds, ResourceLinkAccess linkAccess);
        Task ChangeOwner(Whiteboard whiteboard, ResourceUserRef newOwner);
        Task<WhiteboardCreateResult> Create(UserDomain domain, Whiteboard whiteboard);
        /// <summary>
        /// isOwner is true when callers omit it; the clone receives its own title, user ids, owner
        /// and link access as arguments.
        /// </summary>
        Task<Whiteboard> Clone(UserDomain domain, string key, string newTitle, string[] newUserIds, ResourceUserRef newOwner, ResourceLinkAccess linkAccess, bool isOwner = true);
        Task Delete(UserDomain domain, string key, ResourceUserRef user);
        /// <summary>
        /// The Get overloads differ by scope: one key in a domain, several keys in a domain with a
        /// take count, keys with a removed flag and no domain, or those tied to a user and user
        /// type.
        /// </summary>
        Task<Whiteboard> Get(string domainId, string key);
        Task<Whiteboard[]> Get(string domainId, string[] keys, int take);
        Task<Whiteboard[]> Get(string[] keys, bool includeRemoved);
        Task<Whiteboard[]> Get(string domainId, string userId, ResourceUserType userType, bool includeRemovedWhiteboards);
        /// <summary>
        /// Returns a ProtectedPage of IResource rather than of Whiteboard; the page token and hash
        /// evaluator are optional and are null when omitted.
        /// </summary>
        Task<ProtectedPage<IResource>> GetAccessibleForUser(string domainId, IReadOnlyCollection<string> keys, string userId, int take, string? pageTokenString = null, IHashEvaluator? hashEvaluator = null);
        Task<IReadOnlyCollection<Whiteboard>> GetNotPrunedWhiteboards(System.DateTime fromLastActivityDate, System.DateTime toLastActivityDate);
        Task<int> CountNotImported(string domainId);
        Task<WhiteboardsCountResult> Count(string domainId);
        Task<Dictionary<WhiteboardImportSource, int>> CountImportedBySources(string domainId);
        Task SetActivityDate(IEnumerable<string> keys, System.DateTime activityDate);
        Task SetModifiedDate(IEnumerable<string> keys, System.DateTime modifiedDate);
        Task SetPruningDate(string domainId, string key, System.DateTime pruningDate);
        Task<ResourceCountResult> GetUserWhiteboardsCount(string domainId, string userId, System.DateTime fromDate, System.DateTime toDate);
        Task<int> GetUserActiveWhiteboardsCount(string userId);
        /// <summary>
        /// The cancellation token defaults to none, and the result maps user id strings to int
        /// counts.
        /// </summary>
        Task<Dictionary<string, int>> GetUsersWhiteboardsCount(IEnumerable<string> userIds, System.Threading.CancellationToken cancellationToken = default);
        Task<Dictionary<string, System.DateTime>> GetMaxModifiedDateForUsersWhiteboards(IEnumerable<string> userIds);
        Task<bool> HasUserAllowedWhiteboards(string userId);
        Task<bool> HasAnyWhiteboard(string domainId);
    }
}
