/*
 * Queries Cerberus principals in several ways. Each method turns its typed request into a request
 * through the PrincipalsRequestsFactory method matching that request type. A sender built once in
 * the constructor sends it with Forking2. The four SearchPrincipals overloads are chosen by the
 * request's static type, and each returns a different result shape. No method passes an explicit
 * result factory or mapper; the response type is given only as the generic argument to SendAsync.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.Common.Cerberus;
using Portal.DataModel.Cerberus;
using Portal.DataModel.Cerberus.Entities;
using Vostok.Logging.Abstractions;

namespace Portal.Cerberus
{
    internal class PrincipalsClient : IPrincipalsClient
    {
        private readonly PrincipalsRequestsFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender sender;

        internal PrincipalsClient(ClientSettings settings, ClientEx.Common.ClusterClient.IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new PrincipalsRequestsFactory(settings.AuthProvider);
            
            // Built the same way as in the other Cerberus clients: a Cerberus response handler,
            // the default timeout and the optional cluster setup.
            sender = new ClusterClientRequestSender(
                clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup()
            );
        }

        /// <summary>
        /// Principals are returned together with their roles, as a SearchResponse of
        /// PrincipalRoles.
        /// </summary>
        public Task<OperationResult<SearchResponse<PrincipalRoles>>> SearchPrincipals(SearchPrincipalsRequest request,
            TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<SearchResponse<PrincipalRoles>>(
                factory.SearchPrincipalsWithRoles(request, sessionId),
                RequestStrategy.Forking2,
                log,
                timeout
            );
        }
        
        /// <summary>
        /// Same search entry point, but the result is a SearchResponse of PrincipalInfo built by
        /// SearchPrincipalsWithPermissions.
        /// </summary>
        public Task<OperationResult<SearchResponse<PrincipalInfo>>> SearchPrincipals(SearchPrincipalsWithPermissionRequest request, 
            TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<SearchResponse<PrincipalInfo>>(
                factory.SearchPrincipalsWithPermissions(request, sessionId),
                RequestStrategy.Forking2,
                log,
                timeout
            );
        }
        
        /// <summary>
        /// Looks up principals through the objects they are permitted on, returning
        /// PrincipalObjectPermissions entries.
        /// </summary>
        public Task<OperationResult<SearchResponse<PrincipalObjectPermissions>>> SearchPrincipals(SearchPrincipalByPermittedObjectsRequest request,
            TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<SearchResponse<PrincipalObjectPermissions>>(
                factory.SearchPrincipalByPermittedObjects(request, sessionId),
                RequestStrategy.Forking2,
                log,
                timeout
            );
        }

        /// <summary>
        /// The only method here not named SearchPrincipals; it still returns a SearchResponse, of
        /// PrincipalPrivileges.
        /// </summary>
        public Task<OperationResult<SearchResponse<PrincipalPrivileges>>> GetPrincipals(GetPrincipalsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<SearchResponse<PrincipalPrivileges>>(
                factory.GetPrincipals(request, sessionId),
                RequestStrategy.Forking2,
                log,
                timeout
            );
        }

        /// <summary>
        /// The timeout defaults to default, which for TimeSpan? is null, so it behaves the same as
        /// the other methods' null default.
        /// </summary>
        public Task<OperationResult<SearchPrincipalsByQueryResponse>> SearchPrincipals(SearchPrincipalsByQueryRequest request, TimeSpan? timeout = default, string sessionId = null)
        {
            return sender.SendAsync<SearchPrincipalsByQueryResponse>(
                factory.SearchPrincipalsByQuery(request, sessionId),
                RequestStrategy.Forking2,
                log,
                timeout
            );
        }
    }
}
