/*
 * Declares the asynchronous client contract for organization records: create, read, search, patch,
 * soft and permanent delete, restore, merge, merge check, batch get, append and remove. Every
 * method returns a Task and takes an optional timeout and an optional sessionId, both defaulting
 * to null. Outcomes come back wrapped in OperationResult, PatchResult or MergeOrganizationsResult
 * rather than as bare values.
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
    public interface IOrganizationsClient
    {
        Task<OperationResult> CreateAsync(Organization organization, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// The two optional flags come after timeout and sessionId here, whereas
        /// IUsersClient.GetAsync puts them first, so positional calls written for one do not match
        /// the other.
        /// </summary>
        Task<OperationResult<Organization>> GetAsync(
            Guid organizationId,
            TimeSpan? timeout = null,
            string sessionId = null,
            bool? ignoreDeletedFlag = false,
            bool? ignoreAliasHandling = false);

        Task<OperationResult<SearchResponse<Organization>>> SearchAsync(
            SearchRequest request, TimeSpan? timeout = null, string sessionId = null, bool? ignoreDeletedFlag = false);

        Task<PatchResult> PatchAsync(PatchOrganizationRequest request, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult> DeleteAsync(Guid organizationId, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult> DeletePermanentlyAsync(Guid organizationId, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult> RestoreAsync(Guid organizationId, TimeSpan? timeout = null, string sessionId = null);

        Task<MergeOrganizationsResult> MergeAsync(MergeOrganizationsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Shares its request and result types with MergeAsync, so the same
        /// MergeOrganizationsRequest can be passed to both.
        /// </summary>
        Task<MergeOrganizationsResult> CheckMergeAsync(MergeOrganizationsRequest request, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult<System.Collections.Generic.IList<Organization>>>
            BatchGet(BatchGetCustomizableRequest request, TimeSpan? timeout = null, string sessionId = null);

        Task<PatchResult> AppendToOrganization(AppendToOrganizationRequest request, TimeSpan? timeout = null, string sessionId = null);

        Task<PatchResult> RemoveFromOrganization(RemoveFromOrganizationRequest request, TimeSpan? timeout = null, string sessionId = null);
    }
}
