/*
 * Wraps the Cerberus role endpoints. Each method has RolesRequestsFactory build the request and
 * hands it to one cluster-client sender, along with the caller's timeout and session id. Reads
 * (GetRole, GetServiceRoles, SearchAsync) go out with the Forking2 strategy, while changes
 * (AddRole, PatchRole, DeleteRole) use Sequential2.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Cerberus;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Portal.DataModel.CerberusV2;
using Vostok.Logging.Abstractions;
using Portal.ClientEx.Common.PortalClient;

namespace Portal.Cerberus
{
    internal class RolesClient : IRolesClient
    {
        private readonly RolesRequestsFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender sender;

        /// <summary>
        /// The sender is built once per client with the Cerberus response handler, the default
        /// timeout and the log from settings. When UnderlyingClientSettings is null, the
        /// null-conditional passes null instead of a cluster setup.
        /// </summary>
        internal RolesClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;

            factory = new RolesRequestsFactory(settings.AuthProvider);

            sender = new ClusterClientRequestSender(
                clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// Write calls use the SendAsync overload without a type argument and return a plain
        /// OperationResult, so callers get an outcome but no typed response.
        /// </summary>
        public Task<OperationResult> DeleteRole(DeleteRoleRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.DeleteRole(request, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult<BaseRole>> GetRole(GetRoleRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            // The typed reads pass an explicit OperationResultFactory and
            // SuccessfulResponseMapper, whereas SearchAsync uses the shorter generic overload with
            // only a type argument.
            return sender.SendAsync(factory.GetRole(request, sessionId), RequestStrategy.Forking2, OperationResultFactory<BaseRole>.Instance, SuccessfulResponseMapper<BaseRole>.Instance, log, timeout);
        }

        public Task<OperationResult<System.Collections.Generic.IList<BaseRole>>> GetServiceRoles(GetServiceRolesRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.GetServiceRoles(request, sessionId), RequestStrategy.Forking2, OperationResultFactory<System.Collections.Generic.IList<BaseRole>>.Instance, SuccessfulResponseMapper<System.Collections.Generic.IList<BaseRole>>.Instance, log, timeout);
        }

        public Task<OperationResult> AddRole(AddRoleRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.AddRole(request, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult> PatchRole(PatchRoleRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.PatchRole(request, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult<Portal.DataModel.Cerberus.SearchResponse<RolePermissions>>> SearchAsync(SearchRolesWithPermittedObjectsRequest request,
            TimeSpan? timeout = null, string sessionId = null)
        {
            // Searches roles together with their permitted objects and, like the other queries,
            // goes out with Forking2.
            return sender
                .SendAsync<Portal.DataModel.Cerberus.SearchResponse<RolePermissions>>(factory.SearchWithPermittedObjects(request, sessionId),
                    RequestStrategy.Forking2, log, timeout);
        }
    }
}
