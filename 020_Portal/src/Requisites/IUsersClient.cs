/*
 * Declares the asynchronous client contract for user records, with the same operations as
 * IOrganizationsClient: create, get, search, patch, delete, permanent delete, restore, merge,
 * merge check, batch get, append and remove. Every method accepts optional timeout and sessionId
 * parameters that default to null.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.Requisites.Requests.Append;
using Portal.DataModel.Requisites.Requests.Remove;
using Portal.Requisites.Requests;
using Portal.Requisites.Responses;

namespace Portal.Requisites
{
    public interface IUsersClient
    {
        Task<OperationResult> CreateAsync(User user, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Here ignoreDeletedFlag and ignoreAliasHandling precede timeout and sessionId, so
        /// positional calls copied from the organizations GetAsync do not match this parameter
        /// order.
        /// </summary>
        Task<OperationResult<User>> GetAsync(
            Guid userId,
            bool? ignoreDeletedFlag = false,
            bool? ignoreAliasHandling = false,
            TimeSpan? timeout = null,
            string sessionId = null);

        Task<OperationResult<SearchResponse<User>>> SearchAsync(
            SearchRequest request,
            TimeSpan? timeout = null,
            string sessionId = null,
            bool? ignoreDeletedFlag = false);

        Task<PatchResult> PatchAsync(PatchUserRequest request, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult> DeleteAsync(Guid userId, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult> DeletePermanentlyAsync(Guid userId, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult> RestoreAsync(Guid userId, TimeSpan? timeout = null, string sessionId = null);

        Task<MergeUsersResult> MergeAsync(MergeUsersRequest request, TimeSpan? timeout = null, string sessionId = null);

        Task<MergeUsersResult> CheckMergeAsync(MergeUsersRequest request, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult<System.Collections.Generic.IList<User>>>
            BatchGet(BatchGetCustomizableRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// AppendToUser and RemoveFromUser take request types from the Append and Remove namespaces
        /// and, like PatchAsync, report through PatchResult.
        /// </summary>
        Task<PatchResult> AppendToUser(AppendToUserRequest request, TimeSpan? timeout = null, string sessionId = null);

        Task<PatchResult> RemoveFromUser(RemoveFromUserRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}
