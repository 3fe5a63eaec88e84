/*
 * Drops and searches Cerberus objects. The constructor builds a request factory from the auth
 * provider and a sender bound to the Cerberus response handler. Each method builds its request
 * through the factory with an optional session id and hands it to the sender. The sender wraps the
 * reply in an OperationResult.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.CerberusV2;
using Vostok.Logging.Abstractions;

namespace Portal.CerberusV2
{
    internal class ObjectsClient : IObjectsClient
    {
        private readonly ObjectsRequestsFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender sender;

        internal ObjectsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;

            factory = new ObjectsRequestsFactory(settings.AuthProvider);

            sender = new ClusterClientRequestSender(clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus), settings.DefaultTimeout, log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }
        /// <summary>
        /// Deletes rights together with the object; it is sent with Sequential2 rather than the
        /// Forking2 used by the searches.
        /// </summary>
        public Task<OperationResult> DropAsync(
            DeleteRightsWithObjectRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.Drop(request, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// The two SearchAsync overloads are told apart by request type: a prefix search returns
        /// SearchObjectsResponse, and a children search returns a SearchResponse of Object.
        /// </summary>
        public Task<OperationResult<SearchObjectsResponse>> SearchAsync(
            SearchByPrefixRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<SearchObjectsResponse>(factory.Search(request, sessionId), RequestStrategy.Forking2, log, timeout);
        }

        /// <summary>
        /// Object is written in full because both System and Portal.DataModel.CerberusV2 are
        /// imported and both supply a type named Object.
        /// </summary>
        public Task<OperationResult<SearchResponse<Portal.DataModel.CerberusV2.Object>>> SearchAsync(
            SearchChildrenRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<SearchResponse<Portal.DataModel.CerberusV2.Object>>(factory.Search(request, sessionId), RequestStrategy.Forking2, log, timeout);
        }
    }
}
