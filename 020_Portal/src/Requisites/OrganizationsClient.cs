/*
 * Exposes operations on organizations in the Requisites service as asynchronous calls. The
 * constructor builds one request factory from the auth provider and one sender for the Requisites
 * response handler. Each method builds a request through the factory and forwards it to the sender
 * with a strategy, the log and the timeout. Plain calls come back as OperationResult or
 * OperationResult<T>. Patch, append and remove calls use a result factory and a response mapper to
 * produce PatchResult. The two merge calls produce MergeOrganizationsResult in the same way.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Requisites.Requests.Remove;
using Portal.Requisites.Requests;
using Portal.Requisites.Responses;
using Vostok.Logging.Abstractions;
using SearchRequest = Portal.Common.SearchRequest;
using Portal.ClientEx.Common.PortalClient;

namespace Portal.Requisites
{
    [PublicAPI]
    internal class OrganizationsClient : IOrganizationsClient
    {
        private readonly OrganizationsRequestFactory factory;
        private readonly ClusterClientRequestSender sender;
        private readonly ILog log;

        internal OrganizationsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new OrganizationsRequestFactory(settings.AuthProvider);
            // As in the other Requisites clients, each instance builds its own sender. A null
            // UnderlyingClientSettings gives a null setup argument rather than an exception.
            sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Requisites),
                settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        public Task<OperationResult> CreateAsync(Organization organization, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.CreateOrganizationRequest(organization, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult<Organization>> GetAsync(
            Guid organizationId,
            TimeSpan? timeout = null,
            string sessionId = null,
            bool? ignoreDeletedFlag = false,
            bool? ignoreAliasHandling = false)
        {

            // Both nullable flags default to false and are copied into the request object exactly
            // as given, null included, together with the organization id.
            var request = new GetOrganizationRequest
            {
                OrganizationId = organizationId,
                IgnoreDeletedFlag = ignoreDeletedFlag,
                IgnoreAliasHandling = ignoreAliasHandling
            };
            return sender.SendAsync<Organization>(factory.GetOrganizationRequest(request, sessionId),
                                    RequestStrategy.Forking3,
                                    log,
                                    timeout);
        }

        public Task<OperationResult<SearchResponse<Organization>>> SearchAsync(
            SearchRequest request,
            TimeSpan? timeout = null,
            string sessionId = null,
            bool? ignoreDeletedFlag = false)
        {
                // Here ignoreDeletedFlag goes straight to the factory beside the search request
                // rather than being wrapped into a request object as in GetAsync.
                return sender.SendAsync<SearchResponse<Organization>>(
                    factory.SearchOrganizationsRequest(request, ignoreDeletedFlag, sessionId),
                    RequestStrategy.Forking2, log, timeout);
        }

        public Task<PatchResult> PatchAsync(PatchOrganizationRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // Because the result factory and mapper are passed explicitly, the reply becomes a
            // PatchResult. This call passes Sequential1, whereas the group client's PatchAsync
            // passes Sequential2.
            return sender.SendAsync(factory.PatchOrganizationRequest(request, sessionId),
                                    RequestStrategy.Sequential1,
                                    PatchResultFactory.Instance,
                                    PatchResponseMapper.Instance,
                                    log,
                                    timeout);
        }

        /// <summary>
        /// Delete, permanent delete and restore differ only in the factory method that builds the
        /// request. All three pass Sequential1 and return a plain OperationResult.
        /// </summary>
        public Task<OperationResult> DeleteAsync(Guid organizationId, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.DeleteOrganizationRequest(organizationId, sessionId), RequestStrategy.Sequential1, log, timeout);
        }

        public Task<OperationResult> DeletePermanentlyAsync(Guid organizationId, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.DeleteOrganizationPermanentlyRequest(organizationId, sessionId), RequestStrategy.Sequential1, log,
                        timeout);
        }

        public Task<OperationResult> RestoreAsync(Guid organizationId, TimeSpan? timeout = null, string sessionId = null)
        {
                return sender.SendAsync(
                    factory.RestoreOrganizationRequest(organizationId, sessionId),
                    RequestStrategy.Sequential1, log, timeout);
        }

        public Task<MergeOrganizationsResult> MergeAsync(MergeOrganizationsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // MergeOrganizationsResultFactory and MergeOrganizationsResponseMapper turn the reply
            // into a MergeOrganizationsResult instead of an OperationResult.
            return sender.SendAsync(factory.MergeOrganizationsRequest(request, sessionId),
                                    RequestStrategy.Sequential1,
                                    MergeOrganizationsResultFactory.Instance,
                                    MergeOrganizationsResponseMapper.Instance,
                                    log,
                                    timeout);
        }

        /// <summary>
        /// Only the factory method differs from MergeAsync. The strategy, result factory and mapper
        /// are the same, so both calls return a MergeOrganizationsResult of the same shape.
        /// </summary>
        public Task<MergeOrganizationsResult> CheckMergeAsync(MergeOrganizationsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.CheckMergeOrganizationsRequest(request, sessionId),
                                    RequestStrategy.Sequential1,
                                    MergeOrganizationsResultFactory.Instance,
                                    MergeOrganizationsResponseMapper.Instance,
                                    log,
                                    timeout);
        }

        /// <summary>
        /// Returns a Task like the other methods and, like SearchAsync, passes Forking2.
        /// </summary>
        public Task<OperationResult<IList<Organization>>> BatchGet(BatchGetCustomizableRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<IList<Organization>>(
                factory.BatchGetOrganizationsRequest(request, sessionId),
                RequestStrategy.Forking2, log, timeout);
        }

        /// <summary>
        /// The request type is written with its full namespace path. As with PatchAsync and
        /// RemoveFromOrganization, the reply is mapped into a PatchResult through
        /// PatchResultFactory and PatchResponseMapper.
        /// </summary>
        public Task<PatchResult> AppendToOrganization(DataModel.Requisites.Requests.Append.AppendToOrganizationRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.AppendToOrganizationRequest(request, sessionId),
                                    RequestStrategy.Sequential1,
                                    PatchResultFactory.Instance,
                                    PatchResponseMapper.Instance,
                                    log,
                                    timeout);
        }

        public Task<PatchResult> RemoveFromOrganization(RemoveFromOrganizationRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.RemoveFromOrganizationRequest(request, sessionId),
                                    RequestStrategy.Sequential1,
                                    PatchResultFactory.Instance,
                                    PatchResponseMapper.Instance,
                                    log,
                                    timeout);
        }
    }
}
