/*
 * Declares the asynchronous client contract for user groups: creating and patching groups, adding
 * or removing a user by user and group Guids, and listing a group's member Guids or a user's
 * groups. It also covers deleting, fetching, searching and batch-fetching groups. Every method
 * takes optional timeout and sessionId parameters that default to null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.Common;
using Portal.Requisites.Requests;
using Portal.Requisites.Responses;

namespace Portal.Requisites
{
    public interface IUserGroupsClient
    {
        Task<OperationResult> CreateAsync(
            CreateGroupRequest request,
            TimeSpan? timeout = null,
            string sessionId = null);

        Task<PatchResult> PatchAsync(
            PatchGroupRequest request,
            TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Takes userId before groupId, the same order as RemoveUserFromGroupAsync; both are plain
        /// Guids, so a swapped call still compiles.
        /// </summary>
        Task<OperationResult> PutUserInGroupAsync(
            Guid userId,
            Guid groupId,
            TimeSpan? timeout = null,
            string sessionId = null);

        Task<OperationResult> RemoveUserFromGroupAsync(
            Guid userId,
            Guid groupId,
            TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Returns only member Guids, not User objects; ignoreDeletedFlag appears in this interface
        /// only here, after sessionId.
        /// </summary>
        Task<OperationResult<IList<Guid>>> GetUsersInGroupAsync(
            Guid groupId,
            TimeSpan? timeout = null,
            string sessionId = null,
            bool? ignoreDeletedFlag = false);

        Task<OperationResult<IList<Group>>> GetGroupsOfUserAsync(
            Guid userId,
            TimeSpan? timeout = null,
            string sessionId = null);
        
        Task<OperationResult> DeleteAsync(
            Guid groupId,
            TimeSpan? timeout = null,
            string sessionId = null);

        Task<OperationResult<Group>> GetAsync(
            Guid groupId,
            TimeSpan? timeout = null,
            string sessionId = null);

        Task<OperationResult<SearchResponse<Group>>> SearchAsync(
            SearchRequest request,
            TimeSpan? timeout = null,
            string sessionId = null);

        Task<OperationResult<IList<Group>>> BatchGetAsync(
            BatchGetRequest request,
            TimeSpan? timeout = null,
            string sessionId = null);
    }
}
