/*
 * Client for the invites service: each public method turns its arguments into a request through
 * InvitesRequestFactory and hands it to one shared sender, together with a request strategy, the
 * log and an optional per-call timeout. Most calls return the generic OperationResult shapes.
 * Creation calls plug in dedicated result factories and mappers. The internal accept, complete and
 * decline calls use AcceptInviteResultMapper, so their result is the Location of a 302 redirect.
 * Sender-configuration calls go through a lazily created SenderConfigurationsClient that is built
 * from the same settings and cluster client factory.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.ClientEx.Invites.Core;
using Portal.Common;
using Portal.DataModel.Invites;
using Portal.Requisites.Responses;

namespace Portal.ClientEx.Invites
{
    public class InvitesClient : IInvitesClient, ICoreInvitesClient
    {
        /// <summary>
        /// Backing field for both SenderConfigurations properties; it stays null until one of them
        /// is first read.
        /// </summary>
        public SenderConfigurationsClient senderConfigurations;

        /// <summary>
        /// Kept so the lazily built SenderConfigurationsClient talks through the same cluster
        /// client factory as this client.
        /// </summary>
        internal readonly IClusterClientFactory clusterClientFactory;
        private readonly InvitesRequestFactory factory;
        private readonly Vostok.Logging.Abstractions.ILog log;
        private readonly IClusterClientRequestSender sender;
        private readonly ClientSettings settings;

        /// <summary>
        /// Builds one sender for all invite calls, using the Invites response handler and
        /// settings.DefaultTimeout. When UnderlyingClientSettings is null, the null-conditional
        /// passes a null cluster client setup instead of throwing.
        /// </summary>
        internal InvitesClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            this.clusterClientFactory = clusterClientFactory;
            this.settings = settings;
            log = settings.VostokLog;
            factory = new InvitesRequestFactory(settings.AuthProvider);
            sender = new ClusterClientRequestSender(clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Invites),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// Created on first access and then cached. The explicit ICoreInvitesClient property below
        /// reads and fills the same field, so both interfaces return one shared instance.
        /// </summary>
        public ISenderConfigurationsClient SenderConfigurations => senderConfigurations ?? (senderConfigurations = new SenderConfigurationsClient(settings, clusterClientFactory));

        /// <summary>
        /// Same lazy instance as the public SenderConfigurations property, exposed through the core
        /// interface.
        /// </summary>
        ICoreSenderConfigurationsClient ICoreInvitesClient.SenderConfigurations => senderConfigurations ?? (senderConfigurations = new SenderConfigurationsClient(settings, clusterClientFactory));

        /// <summary>
        /// Uses CreateInviteResultFactory and CreateInviteResultMapper instead of the generic
        /// result shape, so the typed CreateInviteResult comes straight from the sender.
        /// </summary>
        public Task<CreateInviteResult> CreateInviteAsync(CreateInviteRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.CreateInvite(request, sessionId), RequestStrategy.Sequential1,
                CreateInviteResultFactory.Instance,
                CreateInviteResultMapper.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Batch creation by email with its own result factory and mapper. The sessionId is passed
        /// on to the request factory just as in the single-invite call.
        /// </summary>
        public Task<BatchCreateInviteSyncResult> BatchCreateInviteByEmailSync(BatchCreateInviteByEmailSyncRequest request,
            TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.BatchCreateInviteByEmailSync(request, sessionId), RequestStrategy.Sequential1,
                BatchCreateInviteSyncResultFactory.Instance,
                BatchCreateInviteSyncResultMapper.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Phone-based creation shares the result factory and mapper of CreateInviteAsync, so both
        /// creation paths return the same CreateInviteResult type.
        /// </summary>
        public Task<CreateInviteResult> CreateInviteByPhoneAsync(CreateInviteByPhoneRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.CreateInviteByPhone(request, sessionId), RequestStrategy.Sequential1,
                CreateInviteResultFactory.Instance,
                CreateInviteResultMapper.Instance,
                log,
                timeout);
        }

        /// <summary>
        /// Reads one invite by id with the Forking2 strategy. The body is deserialized into Invite
        /// by the generic SendAsync overload.
        /// </summary>
        public Task<OperationResult<Invite>> GetInviteAsync(Guid id, TimeSpan? timeout = default, string sessionId = null)
        {
            return sender.SendAsync<Invite>(factory.GetInvite(id, sessionId), RequestStrategy.Forking2, log, timeout);
        }
        
        /// <summary>
        /// Returns the accept/decline link pairs as a list, sent with Forking3.
        /// </summary>
        public Task<OperationResult<List<AcceptAndDeclineLinkPair>>> GetInviteLinksAsync(GetUserInviteLinksRequest request, TimeSpan? timeout = null, string sessionId = null) =>
            sender.SendAsync<List<AcceptAndDeclineLinkPair>>(factory.GetInviteLinks(request, sessionId), RequestStrategy.Forking3, log, timeout);

        /// <summary>
        /// Deletion and cancellation return a payload-free OperationResult; only status and error
        /// information come back.
        /// </summary>
        public Task<OperationResult> DeleteInvite(Guid id, TimeSpan? timeout = null, string sessionId = null) =>
            sender.SendAsync(factory.DeleteInvite(id, sessionId), RequestStrategy.Sequential1, log, timeout);

        public Task<OperationResult> CancelInvite(Guid id, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.CancelInvite(id, sessionId), RequestStrategy.Sequential1, log, timeout);
        }

        /// <summary>
        /// Kept for callers that pass only an id; it builds the request from the id alone, unlike
        /// the overload below.
        /// </summary>
        [Obsolete("This method doesn't work on configurations that have an integrated Banhammer. Use method with ResendInviteRequest parameter.")]
        public Task<OperationResult> ResendInviteAsync(Guid id, TimeSpan? timeout = null, string sessionId = null)
            => sender.SendAsync(factory.ResendInvite(id, sessionId), RequestStrategy.Sequential1, log, timeout);

        /// <summary>
        /// Preferred resend overload; the whole ResendInviteRequest goes to the request factory.
        /// </summary>
        public Task<OperationResult> ResendInviteAsync(ResendInviteRequest request, TimeSpan? timeout = null, string sessionId = null)
            => sender.SendAsync(factory.ResendInvite(request, sessionId), RequestStrategy.Sequential1, log, timeout);

        /// <summary>
        /// Signal where an invite has been successfully accepted
        /// </summary>
        public Task<OperationResult> MarkInviteAsAccepted(Guid id, string sessionId, TimeSpan? timeout = null)
            => sender.SendAsync(factory.MarkAsAccepted(id, sessionId), RequestStrategy.Forking2, log, timeout);

        /// <summary>
        /// Sends a partial update of an invite's context, with Sequential1 like the other mutating
        /// calls here.
        /// </summary>
        public Task<OperationResult> PatchInviteContext(PatchInviteContextRequest request, TimeSpan? timeout = null, string sessionId = null) =>
            sender.SendAsync(factory.PatchInviteContext(request, sessionId), RequestStrategy.Sequential1, log, timeout);

        /// <summary>
        /// Search results arrive wrapped in SearchResponse&lt;Invite&gt;, sent with Forking2.
        /// </summary>
        public Task<OperationResult<SearchResponse<Invite>>> SearchInvitesAsync(SearchInvitesRequest request, TimeSpan? timeout = null, string sessionId = null) =>
            sender.SendAsync<SearchResponse<Invite>>(factory.SearchInvites(request, sessionId), RequestStrategy.Forking2, log, timeout);

        /// <summary>
        /// Signal that an invite has been processed
        /// </summary>
        public Task<OperationResult> MarkInviteAsProcessed(Guid id, TimeSpan? timeout = default) =>
            sender.SendAsync(factory.MarkInviteAsProcessed(id), RequestStrategy.Forking2, log, timeout);

        /// <summary>
        /// Internal accept call; forceBackUrl is forwarded to the request factory. The result value
        /// is the redirect Location taken by AcceptInviteResultMapper, so any status other than 302
        /// is left to the sender's error handling.
        /// </summary>
        internal Task<OperationResult<string>> AcceptInviteAsync(string inviteKey, TimeSpan? timeout = null, string forceBackUrl = null) =>
            sender.SendAsync(factory.AcceptInvite(inviteKey, forceBackUrl), RequestStrategy.Sequential1, OperationResultFactory<string>.Instance, AcceptInviteResultMapper.Instance, log, timeout);

        /// <summary>
        /// Same shape as AcceptInviteResultMapper-based accept, but built through
        /// factory.CompleteInvite; the result is again the 302 Location.
        /// </summary>
        internal Task<OperationResult<string>> CompleteInviteAsync(string inviteKey, TimeSpan? timeout = null, string forceBackUrl = null) =>
            sender.SendAsync(factory.CompleteInvite(inviteKey, forceBackUrl), RequestStrategy.Sequential1, OperationResultFactory<string>.Instance, AcceptInviteResultMapper.Instance, log, timeout);

        /// <summary>
        /// Decline takes no forceBackUrl, yet it still reuses AcceptInviteResultMapper, so a
        /// successful decline also means a 302 whose Location becomes the result value.
        /// </summary>
        internal Task<OperationResult<string>> DeclineInviteAsync(string inviteKey, TimeSpan? timeout = null) =>
            sender.SendAsync(factory.DeclineInvite(inviteKey), RequestStrategy.Sequential1, OperationResultFactory<string>.Instance, AcceptInviteResultMapper.Instance, log, timeout);
    }
}
