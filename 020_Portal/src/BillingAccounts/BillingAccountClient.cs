/*
 * Public billing-accounts client. Each call builds a request through AccountsRequestFactory and
 * sends it, with a chosen strategy and optional timeout, through one IClusterClientRequestSender.
 * Plain reads use Forking3, batch reads, create and patch use Forking2, and delete and restore use
 * Sequential2. Batch and ID lookups unwrap the service's response object into the returned value.
 * News calls skip the sender and go to a separate event client built on its own cluster client
 * factory.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Kontur.Rest.Filter;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Model;
using Vostok.Logging.Abstractions;

namespace Portal.BillingAccounts
{
    public class BillingAccountClient : IBillingAccountClient
    {
        private readonly ILog log;
        private readonly AccountsRequestFactory factory;
        private readonly IClusterClientRequestSender sender;
        private readonly IBillingAccountsEventClient eventClient;

        /// <summary>
        /// The settings object is dereferenced at once for the log, auth provider, timeout and
        /// underlying setup. The two cluster client factories keep accounts traffic apart from news
        /// traffic.
        /// </summary>
        internal BillingAccountClient(
            [NotNull] ClientSettings settings, 
            IClusterClientFactory accountsClusterClientFactory, 
            IClusterClientFactory eventsClusterClientFactory, 
            IClusterClientRequestSender requestSender = null)
        {
            log = settings.VostokLog;
            factory = new AccountsRequestFactory(settings.AuthProvider);
            eventClient = new BillingAccountsEventClient(settings, eventsClusterClientFactory);

            // An injected sender replaces the default one entirely. Otherwise the default is built
            // with the BillingAccounts response handler and the settings' default timeout, plus
            // the cluster client setup when UnderlyingClientSettings is present.
            sender = requestSender ?? new ClusterClientRequestSender(accountsClusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.BillingAccounts), settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// Sends "accounts/v3/ping" and returns only the operation status.
        /// </summary>
        public Task<OperationResult> PingAsync(TimeSpan? timeout = null, string sessionId = null)
        {
            var request = factory.PingRequest(sessionId);
            return sender.SendAsync(request, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<Account>> GetAsync(Guid accountId, TimeSpan? timeout = null, string sessionId = null)
        {
            var request = factory.GetAccountRequest(accountId, sessionId);
            return sender.SendAsync<Account>(request, RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// A null array fails fast with ArgumentNullException before any request is built. The
        /// whole array goes into a single request; SplitBatchGetAsync is the method that splits
        /// large arrays.
        /// </summary>
        public async Task<OperationResult<IList<Account>>> BatchGetAsync([NotNull]Guid[] accountIds, TimeSpan? timeout = null, string sessionId = null)
        {
            if (accountIds is null)
                throw new ArgumentNullException(nameof(accountIds));

            var request = factory.BatchGetRequest(accountIds, sessionId);
            var result = await sender.SendAsync<BatchGetResponse>(request, RequestStrategy.Forking2, log, timeout).ConfigureAwait(false);

            // On success the Items list is lifted out of BatchGetResponse. On failure the status
            // is kept and the list is null.
            return result.IsSuccessful()
                ? new OperationResult<IList<Account>>(result, result.Response.Items)
                : new OperationResult<IList<Account>>(result, null);
        }

        /// <summary>
        /// Returns the service's SearchAccountResponse as is, without unwrapping.
        /// </summary>
        public Task<OperationResult<SearchAccountResponse>> SearchAsync([NotNull] SearchAccountRequest searchRequest, TimeSpan? timeout = null, string sessionId = null)
        {
            var request = factory.SearchRequest(searchRequest, sessionId);
            return sender.SendAsync<SearchAccountResponse>(request, RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// A null skipValidationPolicies is passed through into the create body unchanged.
        /// </summary>
        public Task<OperationResult> CreateAsync([NotNull] Account account,
            PropsPolicyType[] skipValidationPolicies = null, TimeSpan? timeout = null, string sessionId = null)
        {
            var request = factory.CreateRequest(account, skipValidationPolicies, sessionId);
            return sender.SendAsync(request, RequestStrategy.Forking2, log, timeout);
        }

        public Task<OperationResult> PatchAsync(Guid accountId, [NotNull] PatchAccountRequest patchRequest, TimeSpan? timeout = null, string sessionId = null)
        {
            var request = factory.Patch(accountId, patchRequest, sessionId);
            return sender.SendAsync(request, RequestStrategy.Forking2, log, timeout);
        }
        
        /// <summary>
        /// Wraps the content and policies in a PatchAccountRequest and reuses the other overload,
        /// so both overloads send the same PATCH.
        /// </summary>
        public Task<OperationResult> PatchAsync(Guid accountId, [NotNull] PatchAccountContent patchContent,
            PropsPolicyType[] skipValidationPolicies = null, TimeSpan? timeout = null, string sessionId = null)
        {
            var patchRequest = new PatchAccountRequest(patchContent, skipValidationPolicies);
            return PatchAsync(accountId, patchRequest, timeout, sessionId);
        }

        /// <summary>
        /// Delete and restore take skipValidationPolicies last, after sessionId, unlike
        /// CreateAsync, and both use Sequential2.
        /// </summary>
        public Task<OperationResult> DeleteAsync(Guid accountId, TimeSpan? timeout = null, string sessionId = null, PropsPolicyType[] skipValidationPolicies = null)
        {
            var request = factory.Delete(accountId, skipValidationPolicies, sessionId);
            return sender.SendAsync(request, RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult> RestoreAsync(Guid accountId, TimeSpan? timeout = null, string sessionId = null, PropsPolicyType[] skipValidationPolicies = null)
        {
            var request = factory.Restore(accountId, skipValidationPolicies, sessionId);

            return sender.SendAsync(request, RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// A failed lookup yields Guid.Empty as the value, so callers should check the status
        /// rather than the Guid.
        /// </summary>
        public async Task<OperationResult<Guid>> GetIdAsync([NotNull] string scope, [NotNull] string value, TimeSpan? timeout = null, string sessionId = null)
        {
            var request = factory.GetIdRequest(scope, value, sessionId);
            var result = await sender.SendAsync<GetIdResponse>(request, RequestStrategy.Forking3, log, timeout).ConfigureAwait(false);

            return result.IsSuccessful()
                ? new OperationResult<Guid>(result, result.Response.Value)
                : new OperationResult<Guid>(result, default);
        }

        /// <summary>
        /// The news overloads pass no session ID to the event client, which builds event requests
        /// without one.
        /// </summary>
        public Task<OperationResult<EventsResponse<DataModel.BillingAccounts.Responses.BillingAccountsEvent>>> GetNewsAsync(
            BillingAccountsEventRequest newsRequest, TimeSpan? timeout = null)
        {
            return eventClient.GetNewsAsync(newsRequest, timeout);
        }

        public Task<OperationResult<EventsResponse<DataModel.BillingAccounts.Responses.BillingAccountsEvent>>> GetNewsAsync(
            Guid accountId, BillingAccountsEventRequest newsRequest, TimeSpan? timeout = null)
        {
            return eventClient.GetNewsAsync(accountId, newsRequest, timeout);
        }
        
        public Task<OperationResult<EventsResponse<DataModel.BillingAccounts.Responses.BillingAccountsDetailedEvent>>>
            GetDetailedNewsAsync(BillingAccountsEventRequest newsRequest, TimeSpan? timeout = null)
        {
            return eventClient.GetDetailedNewsAsync(newsRequest, timeout);
        }
    }
}
