/*
 * Exposes organization-group operations of the Requisites service as asynchronous calls. The
 * constructor builds one request factory from the auth provider and one sender from the cluster
 * client factory. Every method follows the same path: it asks the factory for a request carrying
 * the optional session id, then hands it to the sender with a strategy, the shared log and the
 * caller's timeout. Calls that change data pass Sequential1 or Sequential2, and calls that only
 * read pass Forking2 or Forking3. The instance keeps no state beyond its three readonly fields,
 * which are set once in the constructor.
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
    internal class OrganizationGroupsClient : IOrganizationGroupsClient
    {
        /// <summary>
        /// Built with settings.AuthProvider, so each method passes only its own data and the
        /// session id to the factory.
        /// </summary>
        private readonly OrganizationGroupsRequestFactory factory;
        private readonly ClusterClientRequestSender sender;
        private readonly ILog log;

        internal OrganizationGroupsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new OrganizationGroupsRequestFactory(settings.AuthProvider);
            // The response handler is chosen for ServiceType.Requisites. If
            // UnderlyingClientSettings is null, the ?. operator passes null as the cluster setup
            // instead of throwing. settings.DefaultTimeout is also given to the sender, and each
            // call forwards its own timeout unchanged, null included.
            sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Requisites),
                settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        public Task<OperationResult> CreateAsync(CreateGroupRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.CreateGroupRequest(request, sessionId), RequestStrategy.Sequential2, log, timeout);
        }
        
        /// <summary>
        /// Patching uses the SendAsync overload that takes a result factory and a response mapper,
        /// so the reply is shaped into a PatchResult instead of a plain OperationResult.
        /// </summary>
        public Task<PatchResult> PatchAsync(PatchGroupRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.PatchGroupRequest(request, sessionId),
                RequestStrategy.Sequential2,
                    PatchResultFactory.Instance,
                    PatchResponseMapper.Instance,
                    log,
                    timeout);
        }

        public Task<OperationResult> PutOrganizationInGroupAsync(Guid organizationId, Guid groupId, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.PutOrganizationInGroupRequest(organizationId, groupId, sessionId), RequestStrategy.Sequential1, log,
                        timeout);
        }

        public Task<OperationResult> RemoveOrganizationFromGroupAsync(Guid organizationId, Guid groupId, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.RemoveOrganizationFromGroupRequest(organizationId, groupId, sessionId), RequestStrategy.Sequential1, log,
                        timeout);
        }

        /// <summary>
        /// ignoreDeletedFlag is nullable and defaults to false. It is packed with the group id into
        /// a GetOrganizationsInGroupRequest rather than passed to the factory as a separate
        /// argument, so a caller who passes null leaves the flag null in that request.
        /// </summary>
        public Task<OperationResult<IList<Guid>>> GetOrganizationsInGroupAsync(
            Guid groupId,
            TimeSpan? timeout = null,
            string sessionId = null,
            bool? ignoreDeletedFlag = false)
        {
            var request = new GetOrganizationsInGroupRequest
            {
                GroupId = groupId,
                IgnoreDeletedFlag = ignoreDeletedFlag
            };
            return sender.SendAsync<IList<Guid>>(factory.GetOrganizationsInGroupRequest(request, sessionId), RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<IList<Group>>> GetGroupsOfOrganizationAsync(Guid organizationId, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<IList<Group>>(factory.GetGroupsOfOrganizationRequest(organizationId, sessionId), RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult> DeleteAsync(Guid groupId, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(
                factory.DeleteGroupRequest(groupId, sessionId),
                RequestStrategy.Sequential2,
                log,
                timeout);
        }

        public Task<OperationResult<Group>> GetAsync(Guid groupId, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<Group>(factory.GetOrganizationGroupRequest(groupId, sessionId),
                                    RequestStrategy.Forking3,
                                    log,
                                    timeout);
        }

        /// <summary>
        /// Search and batch reads in this class pass Forking2, while single-item and list reads
        /// pass Forking3.
        /// </summary>
        public Task<OperationResult<SearchResponse<Group>>> SearchAsync(SearchRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
                return sender.SendAsync<SearchResponse<Group>>(
                    factory.SearchOrganizationGroupsRequest(request, sessionId),
                    RequestStrategy.Forking2, log, timeout);
        }

        public Task<OperationResult<IList<Group>>> BatchGetAsync(BatchGetRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<IList<Group>>(
                factory.BatchGetOrganizationGroupsRequest(request, sessionId),
                RequestStrategy.Forking2, log, timeout);
        }
    }
}
