/*
 * Reads, sets and clears authentication-mode constraints on Cerberus. Each method builds its
 * request through the factory with an optional session id and sends it with Forking2. The response
 * is mapped with an OperationResult factory and a SuccessfulResponseMapper. Get and set return an
 * OperationResult typed with AuthModeConstraints, while reset returns an untyped one.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.Common.Cerberus;
using Portal.Common.CerberusV2_1;
using Portal.DataModel.Cerberus;
using Portal.DataModel.CerberusV2_1;
using Vostok.Logging.Abstractions;
using AuthModeConstraints = Portal.DataModel.CerberusV2_1.AuthModeConstraints;
using SetAuthConstraintsRequest = Portal.Common.CerberusV2_1.SetAuthConstraintsRequest;

namespace Portal.CerberusV2
{
    /// <summary>
    /// The class is public but its constructor is internal, so outside this assembly instances come
    /// only from code here, such as ManagementClient.Constraints.
    /// </summary>
    public class ConstraintsClient : IConstraintsClient
    {
        private readonly ConstraintsRequestsFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender sender;

        internal ConstraintsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;

            factory = new ConstraintsRequestsFactory(settings.AuthProvider);
            sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus), settings.DefaultTimeout, log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        #region CheckConstraints

        public Task<OperationResult<AuthModeConstraints>> GetAuthConstraintsAsync(GetAuthConstraintsRequest request,
            TimeSpan? timeout = null, string sessionId = null)
            => sender.SendAsync<OperationResult<AuthModeConstraints>>(factory.GetAuthConstraints(request, sessionId),
                RequestStrategy.Forking2, OperationResultFactory<AuthModeConstraints>.Instance,
                SuccessfulResponseMapper<AuthModeConstraints>.Instance, log, timeout);

        /// <summary>
        /// The set call returns the resulting constraints, mapped the same way as the get, and goes
        /// out with Forking2 like the read.
        /// </summary>
        public Task<OperationResult<AuthModeConstraints>> SetAuthConstraintsAsync(SetAuthConstraintsRequest request,
            TimeSpan? timeout = null, string sessionId = null)
            => sender.SendAsync<OperationResult<AuthModeConstraints>>(factory.SetAuthConstraints(request, sessionId),
                RequestStrategy.Forking2, OperationResultFactory<AuthModeConstraints>.Instance,
                SuccessfulResponseMapper<AuthModeConstraints>.Instance, log, timeout);

        /// <summary>
        /// Calls the factory's ClearAuthConstraints; the non-generic result factory and mapper
        /// produce a plain OperationResult with no payload.
        /// </summary>
        public Task<OperationResult> ResetAuthConstraintsAsync(ResetAuthConstraintsRequest request, TimeSpan? timeout = null,
            string sessionId = null)
            => sender.SendAsync(factory.ClearAuthConstraints(request, sessionId), RequestStrategy.Forking2,
                OperationResultFactory.Instance, SuccessfulResponseMapper.Instance, log, timeout);

        #endregion
    }
}
