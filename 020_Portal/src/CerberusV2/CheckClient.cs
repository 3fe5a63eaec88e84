/*
 * Answers access checks against Cerberus: role checks, object checks by name or by hierarchy
 * level, and constraint checks in two request formats. The constructor wires a request factory
 * from the auth provider and a sender bound to the Cerberus response handler. Every method builds
 * its request with the factory and sends it with MinimalTimeFirstFireForking3. Each also passes a
 * result factory and a mapper, so the sender produces a typed check result rather than a generic
 * OperationResult.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.Common.CerberusV2_1;
using Portal.DataModel.CerberusV2;
using Vostok.Logging.Abstractions;

namespace Portal.CerberusV2
{
    internal class CheckClient : ICheckClient
    {
        private readonly CheckRequestsFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender sender;

        internal CheckClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;

            factory = new CheckRequestsFactory(settings.AuthProvider);

            sender = new ClusterClientRequestSender(
                clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus),
                settings.DefaultTimeout, log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// The returned type follows from the result factory and mapper pair passed here; the other
        /// checks repeat this pattern with their own pairs.
        /// </summary>
        public Task<CheckRolesResult> CheckRolesAsync(CheckRolesRequest request, TimeSpan? timeout = null)
            => sender.SendAsync(factory.CheckRoles(request), RequestStrategy.MinimalTimeFirstFireForking3,
                CheckRolesResultFactory.Instance, CheckRolesResultMapper.Instance, log, timeout);

        /// <summary>
        /// The two CheckObjectsAsync overloads differ only in request type, and both return
        /// CheckObjectsResult through the same factory and mapper.
        /// </summary>
        public Task<CheckObjectsResult> CheckObjectsAsync(CheckObjectsByNameRequest request,
            TimeSpan? timeout = null)
            => sender.SendAsync(factory.CheckObjects(request), RequestStrategy.MinimalTimeFirstFireForking3,
                CheckObjectsResultFactory.Instance, CheckObjectsResultMapper.Instance, log, timeout);

        public Task<CheckObjectsResult> CheckObjectsAsync(CheckObjectsByHierarchyLevelRequest request,
            TimeSpan? timeout = null)
            => sender.SendAsync(factory.CheckObjects(request), RequestStrategy.MinimalTimeFirstFireForking3,
                CheckObjectsResultFactory.Instance, CheckObjectsResultMapper.Instance, log, timeout);

        /// <summary>
        /// The request type is written in full because Portal.Common.CerberusV2_1, imported above,
        /// also declares a CheckConstraintsRequest.
        /// </summary>
        public Task<CheckConstraintsResult> CheckConstraintsAsync(Portal.DataModel.CerberusV2.CheckConstraintsRequest request,
            TimeSpan? timeout = null)
            => sender.SendAsync(factory.CheckConstraints(request), RequestStrategy.MinimalTimeFirstFireForking3,
                CheckConstraintsResultFactory.Instance, CheckConstraintsResultMapper.Instance, log, timeout);

        /// <summary>
        /// Builds the request with the V2_1 factory method but reuses the same result factory and
        /// mapper as the older overload, so both request formats yield CheckConstraintsResult.
        /// </summary>
        public Task<CheckConstraintsResult> CheckConstraintsAsyncV2_1(Portal.Common.CerberusV2_1.CheckConstraintsRequest request,
            TimeSpan? timeout = null)
            => sender.SendAsync(factory.CheckConstraintsV2_1(request), RequestStrategy.MinimalTimeFirstFireForking3,
                CheckConstraintsResultFactory.Instance, CheckConstraintsResultMapper.Instance, log, timeout);
    }
}
