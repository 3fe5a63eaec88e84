/*
 * Gets, sets and resets a service's auth-mode constraints in Cerberus through the V2 request
 * factory. The constructor builds the factory and the sender from one ClientSettings. Every call
 * is sent with Forking2. Get and set return AuthModeConstraints; the reset returns a plain
 * OperationResult with no payload.
 */
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.Cerberus;

namespace Portal.Cerberus
{
    internal class ConstraintsClientV2 : IConstraintsClientV2
    {
        private readonly ConstraintRequestsFactoryV2 factory;
        private readonly Vostok.Logging.Abstractions.ILog log;
        private readonly IClusterClientRequestSender sender;

        /// <summary>
        /// settings is dereferenced without a null check.
        /// </summary>
        internal ConstraintsClientV2(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new ConstraintRequestsFactoryV2(settings.AuthProvider);
            sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus),
                settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        public Task<OperationResult<AuthModeConstraints>> GetAuthConstraintsAsync(GetAuthConstraintsRequest request, System.TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.GetAuthConstraints(request, sessionId), RequestStrategy.Forking2, OperationResultFactory<AuthModeConstraints>.Instance, SuccessfulResponseMapper<AuthModeConstraints>.Instance, log, timeout);
        }

        public Task<OperationResult<AuthModeConstraints>> SetAuthConstraintsAsync(SetAuthConstraintsRequest request, System.TimeSpan? timeout = null, string sessionId = null)
        {
            // The set call uses Forking2, the same strategy as the read.
            return sender.SendAsync(factory.SetAuthConstraints(request, sessionId), RequestStrategy.Forking2, OperationResultFactory<AuthModeConstraints>.Instance, SuccessfulResponseMapper<AuthModeConstraints>.Instance, log, timeout);
        }

        public Task<OperationResult> ResetAuthConstraintsAsync(ResetAuthConstraintsRequest request, System.TimeSpan? timeout = null, string sessionId = null)
        {
            // The public reset maps to factory.ClearAuthConstraints, and its non-generic result
            // factory and mapper mean the result carries no payload.
            return sender.SendAsync(factory.ClearAuthConstraints(request, sessionId), RequestStrategy.Forking2, OperationResultFactory.Instance, SuccessfulResponseMapper.Instance, log, timeout);
        }
    }
}
