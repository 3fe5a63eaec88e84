/*
 * Declares async operations for managing organization groups. It can create, patch, delete, fetch,
 * search and batch-fetch groups, and add or remove organizations as members.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.Requisites;
using Portal.Requisites.Responses;
using Portal.Requisites.Requests;

namespace Portal.Requisites
{
    public interface IOrganizationGroupsClient
    {
        Task<OperationResult> CreateAsync(CreateGroupRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// PatchAsync returns PatchResult rather than the OperationResult used by every other
        /// member.
        /// </summary>
        Task<PatchResult> PatchAsync(PatchGroupRequest request, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult> PutOrganizationInGroupAsync(Guid organizationId, Guid groupId, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult> RemoveOrganizationFromGroupAsync(Guid organizationId, Guid groupId, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// ignoreDeletedFlag is a nullable bool defaulting to false, so callers may also pass null.
        /// It is the only member with this option.
        /// </summary>
        Task<OperationResult<IList<Guid>>> GetOrganizationsInGroupAsync(Guid groupId, TimeSpan? timeout = null, string sessionId = null, bool? ignoreDeletedFlag = false);

        Task<OperationResult<IList<Group>>> GetGroupsOfOrganizationAsync(Guid organizationId, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult> DeleteAsync(Guid groupId, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult<Group>> GetAsync(Guid groupId, TimeSpan? timeout = null, string sessionId = null);
        /// <summary>
        /// SearchAsync wraps its groups in a SearchResponse, while BatchGetAsync returns a plain
        /// list.
        /// </summary>
        Task<OperationResult<SearchResponse<Group>>> SearchAsync(SearchRequest request, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult<IList<Group>>> BatchGetAsync(BatchGetRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}
