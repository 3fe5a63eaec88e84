/*
 * Reads billing-account news from the events service. Each call gets its request from
 * AccountsRequestFactory and sends it with Sequential1 through a sender that uses the Events
 * response handler. The obsolete overloads convert old-style news requests into
 * BillingAccountsEventRequest and call the current general-feed method. They then reduce the
 * returned events to a distinct account ID list plus the next offset.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.BillingAccounts.Responses;
using Vostok.Clusterclient.Core;
using Vostok.Logging.Abstractions;
using EventsResponse = Portal.Common.EventsResponse<Portal.DataModel.BillingAccounts.Responses.BillingAccountsEvent>;
using NewsResponse = Portal.DataModel.BillingAccounts.Responses.NewsResponse;

namespace Portal.BillingAccounts
{
    internal class BillingAccountsEventClient : IBillingAccountsEventClient
    {
        private readonly ILog log;
        private readonly AccountsRequestFactory factory;
        private readonly IClusterClientRequestSender sender;

        /// <summary>
        /// Builds its own factory and sender from the same settings as the accounts client, but on
        /// the cluster client factory it is given.
        /// </summary>
        internal BillingAccountsEventClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new AccountsRequestFactory(settings.AuthProvider);
            sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Events), settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// Requests the general feed at "news/v1/billingaccounts"; the per-account overload below
        /// adds the account ID to the path.
        /// </summary>
        public Task<OperationResult<EventsResponse>> GetNewsAsync([NotNull] BillingAccountsEventRequest newsRequest,
            TimeSpan? timeout = null, string sessionId = null)
        {
            var request = factory.EventsRequest(newsRequest);
            return sender.SendAsync<EventsResponse<BillingAccountsEvent>>(request,
                RequestStrategy.Sequential1, log, timeout);
        }

        public Task<OperationResult<EventsResponse>> GetNewsAsync(Guid id,
            [NotNull] BillingAccountsEventRequest newsRequest, TimeSpan? timeout = null, string sessionId = null)
        {
            var request = factory.EventsRequest(id, newsRequest);
            return sender.SendAsync<EventsResponse<BillingAccountsEvent>>(request,
                RequestStrategy.Sequential1, log, timeout);
        }

        /// <summary>
        /// Follows the same flow against the "/extended" path and deserializes the results as
        /// detailed events.
        /// </summary>
        public Task<OperationResult<Common.EventsResponse<DataModel.BillingAccounts.Responses.BillingAccountsDetailedEvent>>> GetDetailedNewsAsync(BillingAccountsEventRequest newsRequest, TimeSpan? timeout = null,
            string sessionId = null)
        {
            var request = factory.DetailedEventsRequest(newsRequest);
            return sender.SendAsync<EventsResponse<DataModel.BillingAccounts.Responses.BillingAccountsDetailedEvent>>(request,
                RequestStrategy.Sequential1, log, timeout);
        }
        
        [Obsolete("Use new version GetNewsAsync")]
        public Task<OperationResult<NewsResponse>> GetNewsAsync([NotNull] NewsRequest newsRequest, TimeSpan? timeout = null)
        {
            // MaxCount maps to Take, while Scope, Offset and ReadFromEnd are copied unchanged.
            var newRequest = new BillingAccountsEventRequest
            {
                Scope = newsRequest.Scope,
                Offset = newsRequest.Offset,
                ReadFromEnd = newsRequest.ReadFromEnd,
                Take = newsRequest.MaxCount
            };
            return GetOldNewsFromNewApi(timeout, newRequest);
        }
        
        [Obsolete("Use new version GetNewsAsync")]
        public Task<OperationResult<NewsResponse>> GetNewsAsync([NotNull] NewsRequestBase newsRequest, TimeSpan? timeout = null)
        {
            // Scope is not assigned here, so it keeps the default value of
            // BillingAccountsEventRequest.
            var newRequest = new BillingAccountsEventRequest
            {
                Offset = newsRequest.Offset,
                ReadFromEnd = newsRequest.ReadFromEnd,
                Take = newsRequest.MaxCount
            };
            return GetOldNewsFromNewApi(timeout, newRequest);
        }

        /// <summary>
        /// Calls the current general-feed overload, chosen because the argument is a
        /// BillingAccountsEventRequest.
        /// </summary>
        private async Task<OperationResult<NewsResponse>> GetOldNewsFromNewApi(TimeSpan? timeout, BillingAccountsEventRequest request)
        {
            var result = await GetNewsAsync(request, timeout).ConfigureAwait(false);
            // Distinct collapses repeated events for one account, so events for accounts A, A and
            // B give AccountIds [A, B]. NextOffset becomes LastOffset for paging. On failure the
            // response is null.
            NewsResponse response = !result.IsSuccessful()
                ? null
                : new NewsResponse
                {
                    AccountIds = result.Response.Events.Select(x => x.AccountId).Distinct().ToArray(),
                    LastOffset = result.Response.NextOffset
                };

            // The feed call's status is carried over through WithoutResponse, with the converted
            // NewsResponse as the value.
            return new OperationResult<NewsResponse>(result.WithoutResponse, response);
        }
    }
}
