/*
 * Exposes representative operations of the Requisites service: create, get, batch get, search by
 * user or by organization, patch, delete, permanent delete and restore. As in the sibling clients,
 * the constructor builds a request factory and a sender, and each method forwards a factory-built
 * request with a strategy, the log and the timeout. Each search has two overloads. The obsolete
 * one awaits a SearchResponse and flattens it to a list through MapToObsoleteRequest. The current
 * one takes a SearchRepresentativeRequest and returns the SearchResponse itself.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.Requisites.Requests;
using Portal.Requisites.Responses;
using Vostok.Logging.Abstractions;
using SearchRequest = Portal.Common.SearchRequest;
using Portal.ClientEx.Common.PortalClient;


namespace Portal.Requisites
{
    [PublicAPI]
    internal class RepresentativesClient : IRepresentativesClient
    {
        private readonly RepresentativesRequestFactory factory;
        private readonly ClusterClientRequestSender sender;
        private readonly ILog log;

        internal RepresentativesClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new RepresentativesRequestFactory(settings.AuthProvider);
            sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Requisites),
                settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        public Task<OperationResult> CreateAsync(Representative representative, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.CreateRepresentativeRequest(representative, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult<Representative>> GetAsync(Guid userId, Guid organizationId, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<Representative>(factory.GetRepresentativeRequest(userId, organizationId, sessionId),
                                    RequestStrategy.Forking3,
                                    log,
                                    timeout);
        }

        public Task<OperationResult<IList<Representative>>> BatchGet(BatchGetRepresentativesRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<IList<Representative>>(
                factory.BatchGetRepresentativesRequest(request, sessionId),
                RequestStrategy.Forking2, log, timeout);
        }

        /// <summary>
        /// The attribute points callers to the overload that takes a SearchRepresentativeRequest.
        /// The request argument may be left null, and it is passed to the factory as given.
        /// </summary>
        [Obsolete("Используйте SearchByUserAsync(SearchRepresentativeRequest request...)")]
        public async Task<OperationResult<IList<Representative>>> SearchByUserAsync(
            Guid               userId,
            SearchRequest request = null,
            TimeSpan? timeout        = null,
            string sessionId = null,
            bool? ignoreDeletedFlag = false)
        {
            // ConfigureAwait(false) means the mapping step after the await does not need to resume
            // on the caller's synchronization context.
            var operationResult = await sender.SendAsync<SearchResponse<Representative>>(factory.SearchByUserRequest(userId, request, ignoreDeletedFlag, sessionId),
                                                   RequestStrategy.Forking2, log, timeout).ConfigureAwait(false);
            return MapToObsoleteRequest(operationResult);
        }

        public Task<OperationResult<SearchResponse<Representative>>> SearchByUserAsync(SearchRepresentativeRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // The user id and the deleted flag are read from the request itself. Because this
            // method is not async, a null request throws NullReferenceException straight to the
            // caller before anything is sent, rather than inside the returned task.
            return sender.SendAsync<SearchResponse<Representative>>(factory.SearchByUserRequest(request.EntityId, request, request.IgnoreDeletedFlag, sessionId),
                                         RequestStrategy.Forking2, log, timeout);
        }

        [Obsolete("Используйте SearchByOrganizationAsync(SearchRepresentativeRequest request...)")]
        public async Task<OperationResult<IList<Representative>>> SearchByOrganizationAsync(
            Guid               organizationId,
            SearchRequest request = null,
            TimeSpan? timeout        = null,
            string sessionId = null,
            bool? ignoreDeletedFlag = false)
        {
            // Apart from the organization-based factory method, this follows the same path as the
            // obsolete SearchByUserAsync: await the search response, then flatten it.
            var operationResult = await sender.SendAsync<SearchResponse<Representative>>(factory.SearchByOrganizationRequest(organizationId, request, ignoreDeletedFlag,
                                                                       sessionId)
                                                    , RequestStrategy.Forking2, log, timeout).ConfigureAwait(false);
            return MapToObsoleteRequest(operationResult);
        }

        public Task<OperationResult<SearchResponse<Representative>>> SearchByOrganizationAsync(SearchRepresentativeRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // EntityId here is used as the organization id. A null request throws at call time, as
            // in SearchByUserAsync.
            return sender.SendAsync<SearchResponse<Representative>>(factory.SearchByOrganizationRequest(request.EntityId, request,
                                                                        request.IgnoreDeletedFlag, sessionId),
                                    RequestStrategy.Forking2, log, timeout);
        }

        public Task<PatchResult> PatchAsync(PatchRepresentativeRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // Patching uses the PatchResultFactory and PatchResponseMapper overload with
            // Sequential1, as the organization client does.
            return sender.SendAsync(factory.PatchRepresentativeRequest(request, sessionId),
                                    RequestStrategy.Sequential1,
                                    PatchResultFactory.Instance,
                                    PatchResponseMapper.Instance,
                                    log,
                                    timeout);
        }

        public Task<OperationResult> DeleteAsync(RepresentativeId representativeId, TimeSpan? timeout = null, string sessionId = null)
        {
            // Delete, permanent delete and restore take a RepresentativeId rather than separate
            // user and organization ids. They differ only in the factory method, and all three
            // pass Sequential1.
            return sender.SendAsync(factory.DeleteRepresentativeRequest(representativeId, sessionId), RequestStrategy.Sequential1, log, timeout);
        }

        public Task<OperationResult> DeletePermanentlyAsync(RepresentativeId representativeId, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.DeleteRepresentativePermanentlyRequest(representativeId, sessionId), RequestStrategy.Sequential1, log,
                        timeout);
        }

        public Task<OperationResult> RestoreAsync(RepresentativeId representativeId, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.RestoreRepresentativeRequest(representativeId, sessionId), RequestStrategy.Sequential1, log, timeout);
        }

        /// <summary>
        /// Flattens a search result into the older list shape. For example, a successful result
        /// with three found items gives a list of those three. A failed result gives null for the
        /// list, so Response is never read on failure. Either way, the original result is passed to
        /// the new OperationResult along with the list.
        /// </summary>
        private OperationResult<IList<Representative>> MapToObsoleteRequest(OperationResult<SearchResponse<Representative>> operationResult)
        {
            IList<Representative> foundItems = operationResult.IsSuccessful() ? operationResult.Response.FoundItems : null;
            return new OperationResult<IList<Representative>>(operationResult, foundItems);
        }
    }
}
