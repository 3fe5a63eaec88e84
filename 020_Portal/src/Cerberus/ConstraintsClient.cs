/*
 * Manages service-area constraints in Cerberus: it reads all of them, sets them, resets a single
 * type, or resets them all. Each method builds a request through the constraint request factory,
 * passing the optional session id. It then sends the request through one shared sender and always
 * maps the answer to an OperationResult of ConstraintsSet. Reads and full resets use Forking3;
 * sets and single-type resets use Sequential2.
 */
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.Cerberus;

namespace Portal.Cerberus
{
    internal class ConstraintsClient : IConstraintsClient
    {
        private readonly ConstraintRequestsFactory factory;
        private readonly Vostok.Logging.Abstractions.ILog log;
        private readonly IClusterClientRequestSender sender;

        internal ConstraintsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            // settings has no null check, so a null value throws here.
            log = settings.VostokLog;
            factory = new ConstraintRequestsFactory(settings.AuthProvider);
            sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus),
                settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        public Task<OperationResult<ConstraintsSet>> GetAllAsync(ServiceArea area, System.TimeSpan? timeout = null, string sessionId = null)
        {
            // A success is mapped by SuccessfulResponseMapper into a ConstraintsSet; other
            // outcomes come from OperationResultFactory.
            return sender.SendAsync(factory.GetAll(area, sessionId), RequestStrategy.Forking3, OperationResultFactory<ConstraintsSet>.Instance, SuccessfulResponseMapper<ConstraintsSet>.Instance, log, timeout);
        }

        public Task<OperationResult<ConstraintsSet>> SetAsync(SetConstraintsRequest request, System.TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.SetConstrains(request, sessionId), RequestStrategy.Sequential2, OperationResultFactory<ConstraintsSet>.Instance, SuccessfulResponseMapper<ConstraintsSet>.Instance, log, timeout);
        }

        public Task<OperationResult<ConstraintsSet>> ResetAuthModeAsync(ServiceArea area, System.TimeSpan? timeout = null, string sessionId = null)
        {
            // Both single resets go through factory.ResetOne and differ only in the ConstraintType
            // they pass: AuthMode here, IpAddress below.
            return sender.SendAsync(factory.ResetOne(area, ConstraintType.AuthMode, sessionId), RequestStrategy.Sequential2, OperationResultFactory<ConstraintsSet>.Instance, SuccessfulResponseMapper<ConstraintsSet>.Instance, log, timeout);
        }

        public Task<OperationResult<ConstraintsSet>> ResetIpAddressAsync(ServiceArea area, System.TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.ResetOne(area, ConstraintType.IpAddress, sessionId), RequestStrategy.Sequential2, OperationResultFactory<ConstraintsSet>.Instance, SuccessfulResponseMapper<ConstraintsSet>.Instance, log, timeout);
        }

        public Task<OperationResult<ConstraintsSet>> ResetAllAsync(ServiceArea area, System.TimeSpan? timeout = null, string sessionId = null)
        {
            // ResetAll is sent with Forking3, the same strategy as GetAll, not Sequential2 like
            // the other writes.
            return sender.SendAsync(factory.ResetAll(area, sessionId), RequestStrategy.Forking3, OperationResultFactory<ConstraintsSet>.Instance, SuccessfulResponseMapper<ConstraintsSet>.Instance, log, timeout);
        }
    }
}
