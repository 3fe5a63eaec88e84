/*
 * Declares asynchronous invite calls: creating invites by request, by phone or by email batch,
 * then reading, listing links, deleting, cancelling, resending, marking status, patching context
 * and searching. Sender configurations are reached through a separate property. The create calls
 * are declared with their own result types rather than OperationResult.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.Invites;
using Portal.Requisites.Responses;

namespace Portal.ClientEx.Invites
{
    public interface IInvitesClient
    {
        ISenderConfigurationsClient SenderConfigurations { get; }

        Task<CreateInviteResult> CreateInviteAsync(CreateInviteRequest request,
            TimeSpan? timeout = null,
            string sessionId = null);

        Task<CreateInviteResult> CreateInviteByPhoneAsync(CreateInviteByPhoneRequest request,
            TimeSpan? timeout = null,
            string sessionId = null);

        Task<BatchCreateInviteSyncResult> BatchCreateInviteByEmailSync(BatchCreateInviteByEmailSyncRequest request,
            TimeSpan? timeout = null,
            string sessionId = null);
        
        Task<OperationResult<Invite>> GetInviteAsync(Guid id, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult<List<AcceptAndDeclineLinkPair>>> GetInviteLinksAsync(
            GetUserInviteLinksRequest request,
            TimeSpan? timeout = null,
            string sessionId = null);

        Task<OperationResult> DeleteInvite(Guid id, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult> CancelInvite(Guid id, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// An invite can be resent either by id or by a ResendInviteRequest, and overload
        /// resolution picks between them by argument type.
        /// </summary>
        Task<OperationResult> ResendInviteAsync(Guid id, TimeSpan? timeout = null, string sessionId = null);
        Task<OperationResult> ResendInviteAsync(ResendInviteRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// MarkInviteAsProcessed takes no session id at all, unlike the calls around it.
        /// </summary>
        Task<OperationResult> MarkInviteAsProcessed(Guid id, TimeSpan? timeout = null);

        /// <summary>
        /// MarkInviteAsAccepted is the only call where sessionId comes before the timeout and has
        /// no default, so callers must pass it.
        /// </summary>
        Task<OperationResult> MarkInviteAsAccepted(Guid id, string sessionId, TimeSpan? timeout = null);

        Task<OperationResult> PatchInviteContext(PatchInviteContextRequest request,
            TimeSpan? timeout = null,
            string sessionId = null);

        Task<OperationResult<SearchResponse<Invite>>> SearchInvitesAsync(
            SearchInvitesRequest request,
            TimeSpan? timeout = null,
            string sessionId = null);
    }
}
