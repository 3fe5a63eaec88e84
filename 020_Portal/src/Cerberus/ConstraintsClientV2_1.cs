/*
 * Gets, sets and clears auth-mode constraints against Cerberus using the V2_1 request factory and
 * data model. The constructor derives the factory, the log and the sender from one ClientSettings.
 * Each expression-bodied method builds a request with the optional session id and sends it with
 * Forking2. Get and set return V2_1 AuthModeConstraints, while clear returns a payload-free
 * OperationResult.
 */
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.Common.CerberusV2_1;
using Portal.DataModel.Cerberus;
using Portal.DataModel.CerberusV2_1;
using AuthModeConstraints = Portal.DataModel.CerberusV2_1.AuthModeConstraints;
using SetAuthConstraintsRequest = Portal.Common.CerberusV2_1.SetAuthConstraintsRequest;

namespace Portal.Cerberus
{
    /// <summary>
    /// The class is public, but its constructor is internal, so instances can only be created
    /// inside this assembly.
    /// </summary>
    public class ConstraintsClientV2_1 : IConstraintsClientV2_1
    {
        private readonly ConstraintRequestsFactoryV2_1 factory;
        private readonly Vostok.Logging.Abstractions.ILog log;
        private readonly IClusterClientRequestSender sender;

        /// <summary>
        /// A null settings throws when VostokLog is read.
        /// </summary>
        internal ConstraintsClientV2_1(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new ConstraintRequestsFactoryV2_1(settings.AuthProvider);
            sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus),
                settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// GetAuthConstraintsRequest is not aliased, so its type comes from whichever imported
        /// namespace declares it.
        /// </summary>
        public Task<OperationResult<AuthModeConstraints>> GetAuthConstraintsAsync(GetAuthConstraintsRequest request, System.TimeSpan? timeout = null, string sessionId = null)
            => sender.SendAsync(factory.GetAuthConstraints(request, sessionId),
                                RequestStrategy.Forking2,
                                OperationResultFactory<AuthModeConstraints>.Instance,
                                SuccessfulResponseMapper<AuthModeConstraints>.Instance,
                                log,
                                timeout);

        public Task<OperationResult<AuthModeConstraints>> SetAuthConstraintsAsync(SetAuthConstraintsRequest request, System.TimeSpan? timeout = null, string sessionId = null)
            => sender.SendAsync(factory.SetAuthConstraints(request, sessionId),
                RequestStrategy.Forking2,
                OperationResultFactory<AuthModeConstraints>.Instance,
                SuccessfulResponseMapper<AuthModeConstraints>.Instance,
                log,
                timeout);

        /// <summary>
        /// factory.ClearAuthConstraints builds the request for this reset; the generic-free factory
        /// and mapper produce an OperationResult without a response.
        /// </summary>
        public Task<OperationResult> ResetAuthConstraintsAsync(ResetAuthConstraintsRequest request, System.TimeSpan? timeout = null, string sessionId = null)
            => sender.SendAsync(factory.ClearAuthConstraints(request, sessionId),
                                RequestStrategy.Forking2,
                                OperationResultFactory.Instance,
                                SuccessfulResponseMapper.Instance,
                                log,
                                timeout);
    }
}
