/*
 * Reads and updates a principal's role assignments in the Cerberus service. The constructor builds
 * one request factory and one cluster sender from a single ClientSettings. Each method asks the
 * factory for a request that carries the optional session id, then passes it to the shared sender
 * with a fixed strategy, the log and the caller's timeout.
 */
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.Common.Cerberus;
using Portal.DataModel.Cerberus;

namespace Portal.Cerberus
{
    internal class AssignmentsClient : IAssignmentsClient
    {
        private readonly AssignmentsRequestsFactory factory;
        private readonly Vostok.Logging.Abstractions.ILog log;
        private readonly IClusterClientRequestSender sender;

        /// <summary>
        /// settings is dereferenced without a null check, so a null settings fails on the first
        /// line with NullReferenceException.
        /// </summary>
        internal AssignmentsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new AssignmentsRequestsFactory(settings.AuthProvider);
            // A null UnderlyingClientSettings gives the sender a null setup.
            sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus),
                settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        public Task<OperationResult<PrincipalAssignments>> GetPrincipalAssignments(GetPrincipalAssignmentsRequest request, System.TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<PrincipalAssignments>(factory.GetPrincipalRoles(request, sessionId), RequestStrategy.Forking2, log, timeout);
        }

        public Task<OperationResult<RolesNamesList>> UpdatePrincipalAssignments(UpdatePrincipalAssignmentsRequest request, System.TimeSpan? timeout = null, string sessionId = null)
        {
            // The update is sent with Sequential2, unlike the Forking2 read above.
            return sender.SendAsync<RolesNamesList>(factory.UpdatePrincipalRoles(request, sessionId), RequestStrategy.Sequential2, log, timeout);
        }
    }
}
