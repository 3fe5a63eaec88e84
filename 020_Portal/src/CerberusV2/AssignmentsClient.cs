/*
 * Reads and replaces a principal's role assignments on the Cerberus service. The constructor
 * builds a request factory from the auth provider and a sender bound to the Cerberus response
 * handler. Each method turns its request object into an HTTP request through the factory, passing
 * along the optional session id. It then hands that request to the sender, which wraps the reply
 * in an OperationResult.
 */
using Portal.Common;
using Portal.Common.Cerberus;
using System.Threading.Tasks;
using Vostok.Logging.Abstractions;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.DataModel.Cerberus;
using System;

namespace Portal.CerberusV2
{
    internal class AssignmentsClient : IAssignmentsClient
    {
        private readonly AssignmentsRequestsFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender sender;

        internal AssignmentsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;

            factory = new AssignmentsRequestsFactory(settings.AuthProvider);

            // The underlying cluster-client setup is optional: when
            // settings.UnderlyingClientSettings is null, null is passed and the sender gets no
            // extra setup.
            sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus), settings.DefaultTimeout, log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        public Task<OperationResult<PrincipalAssignments>> GetPrincipalAssignments(GetPrincipalAssignmentsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<PrincipalAssignments>(factory.GetPrincipalRoles(request, sessionId), RequestStrategy.Forking2, log, timeout);
        }

        /// <summary>
        /// Unlike the read, which goes out with Forking2, the update is sent with Sequential2, and
        /// its result carries a list of role names.
        /// </summary>
        public Task<OperationResult<RolesNamesList>> UpdatePrincipalAssignments(UpdatePrincipalAssignmentsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<RolesNamesList>(factory.UpdatePrincipalRoles(request, sessionId), RequestStrategy.Sequential2, log, timeout);
        }
    }
}
