/*
 * Sends the scope CRUD, batch and search requests built by ScopesRequestFactory through one
 * ClusterClientRequestSender set up like MasterApiKeyClient's. Reads, namely get, batch get and
 * search, use Strategy.Forking2. Create, patch and delete use Strategy.Sequential2. Results come
 * back as OperationResult values from the sender, and a timeout of null leaves the choice to the
 * sender's default.
 */
using System;
using System.Threading.Tasks;
using Portal.ApiKeys.Responses;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Vostok.Clusterclient.Core.Strategies;
using Vostok.Logging.Abstractions;

namespace Portal.ApiKeys
{
    internal class ScopesClient : IScopesClient
    {
        private readonly ILog log;
        private readonly ScopesRequestFactory factory;
        private readonly ClusterClientRequestSender sender;

        public ScopesClient(
            ClientSettings settings,
            IClusterClientFactory clusterClientFactory)
        {
            // No null check is made on settings, so a null argument fails with
            // NullReferenceException here.
            log = settings.VostokLog;
            factory = new ScopesRequestFactory(settings.AuthProvider);
            sender = new ClusterClientRequestSender(
                clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.ApiKeyResolver),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        public Task<OperationResult> CreateAsync(
            CreateScopeRequest request,
            TimeSpan? timeout = null)
        {
            return sender.SendAsync(factory.CreateRequest(request), Strategy.Sequential2, log, timeout);
        }

        public Task<OperationResult<ScopeDto>> GetAsync(GetScopeRequest request, TimeSpan? timeout = null)
        {
            return sender.SendAsync<ScopeDto>(factory.GetRequest(request), Strategy.Forking2, log, timeout);
        }

        public Task<OperationResult> PatchAsync(PatchScopeRequest request, TimeSpan? timeout = null)
        {
            return sender.SendAsync(factory.PatchRequest(request), Strategy.Sequential2, log, timeout);
        }

        public Task<OperationResult> DeleteAsync(DeleteScopeRequest request, TimeSpan? timeout = null)
        {
            return sender.SendAsync(factory.DeleteRequest(request), Strategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// The batch call is a POST, yet it is treated as a read and forked like Get and Search.
        /// </summary>
        public Task<OperationResult<SearchResponse<ScopeDto>>> GetBatchAsync(
            GetScopeBatchRequest request,
            TimeSpan? timeout = null)
        {
            return sender.SendAsync<SearchResponse<ScopeDto>>(
                factory.GetBatchRequest(request),
                Strategy.Forking2,
                log,
                timeout);
        }

        public Task<OperationResult<SearchResponse<ScopeDto>>> SearchAsync(
            SearchScopesRequest request,
            TimeSpan? timeout = null)
        {
            return sender.SendAsync<SearchResponse<ScopeDto>>(
                factory.SearchRequest(request),
                Strategy.Forking2,
                log,
                timeout);
        }
    }
}
