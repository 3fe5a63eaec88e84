/*
 * Builds Cerberus requests for reading, adding, patching, deleting and searching roles. Most paths
 * come from CerberusPaths.Roles with the service and role name inside the path. The
 * permitted-objects search instead uses a fixed v2.3 path and puts the service in the query. Every
 * request passes through CreateRolesRequestBuilder, which adds authentication and the caller's
 * session id.
 */
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.CerberusV2;
using Portal.DataModel.Cerberus;
using Vostok.Clusterclient.Core.Model;

namespace Portal.CerberusV2
{
    internal class RolesRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public RolesRequestsFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        public Request GetRole(GetRoleRequest request, string sessionId)
        {
            return CreateRolesRequestBuilder("GET", CerberusPaths.Roles.GetRole(request.Service, request.Role), sessionId)
                .Build();
        }

        public Request GetServiceRoles(GetServiceRolesRequest request, string sessionId)
        {
            return CreateRolesRequestBuilder("GET", CerberusPaths.Roles.GetServiceRoles(request.Service), sessionId)
                .Build();
        }

        /// <summary>
        /// Service and name are read from request.Role, the same object sent as the body, so the
        /// path and body describe one role.
        /// </summary>
        public Request AddRole(AddRoleRequest request, string sessionId)
        {
            return CreateRolesRequestBuilder("PUT", CerberusPaths.Roles.AddRole(request.Role.Service, request.Role.Name), sessionId)
                .SetBody(request.Role)
                .Build();
        }

        /// <summary>
        /// Like AddRole, but a PATCH; the path still comes from request.Role.
        /// </summary>
        public Request PatchRole(PatchRoleRequest request, string sessionId)
        {
            return CreateRolesRequestBuilder("PATCH", CerberusPaths.Roles.PatchRole(request.Role.Service, request.Role.Name), sessionId)
                .SetBody(request.Role)
                .Build();
        }

        public Request DeleteRole(DeleteRoleRequest request, string sessionId)
        {
            return CreateRolesRequestBuilder("DELETE", CerberusPaths.Roles.DeleteRole(request.Service, request.Role), sessionId)
                .Build();
        }

        /// <summary>
        /// The only method here with a literal path; the service goes into the query and the whole
        /// request into the body.
        /// </summary>
        public Request SearchWithPermittedObjects(SearchRolesWithPermittedObjectsRequest request, string sessionId)
        {
            return CreateRolesRequestBuilder("POST", "cerberus/v2.3/roles/search-with-permitted-objects", sessionId)
                .AppendService(request)
                .AppendPagination(request)
                .SetBody(request)
                .Build();
        }
        
        /// <summary>
        /// The service is part of the path, while the prefix and paging go into the query.
        /// </summary>
        public Request SearchByPrefix(SearchRolesByPrefixRequest request, string sessionId)
        {
            return CreateRolesRequestBuilder("GET", CerberusPaths.Roles.SearchRoleByPrefix(request.Service), sessionId)
                .AppendToQuery("prefix", request.Prefix)
                .AppendPagination(request)
                .Build();
        }

        /// <summary>
        /// Shared entry to the builder factory; the session id defaults to null when omitted.
        /// </summary>
        private RequestBuilder CreateRolesRequestBuilder(string method, string path, string clientSessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId(method, path, clientSessionId);
        }
    }
}
