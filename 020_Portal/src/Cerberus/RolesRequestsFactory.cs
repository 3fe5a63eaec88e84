/*
 * Builds Cerberus requests for roles but does not send them. Each method picks an HTTP method and
 * a path from CerberusPaths, has RequestBuilderFactory attach the client session id, adds a body
 * where needed, and returns a Vostok Request. Authentication comes from the provider given to the
 * constructor.
 */
using Portal.ClientEx.Common.ClusterClient;
using Portal.Cerberus;
using Portal.Common;
using Portal.CerberusV2;
using Portal.DataModel.Cerberus;
using Portal.DataModel.CerberusV2;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Cerberus
{
    internal class RolesRequestsFactory
    {
        /// <summary>
        /// Shared by every method; it holds the auth provider.
        /// </summary>
        private readonly RequestBuilderFactory builderFactory;
        
        public RolesRequestsFactory(IAuthenticationProvider authProvider)
        {
            this.builderFactory = new RequestBuilderFactory(authProvider);
        }
        
        public Request GetRole(
            GetRoleRequest request,
            string sessionId)
        {
            // The path is built from the service and role names in the request; there is no body.
            return this
                .CreateRolesRequestBuilder("GET", CerberusPaths.GetRole(request.Service, request.Role), sessionId)
                .Build();
        }

        public Request GetServiceRoles(
            GetServiceRolesRequest request,
            string sessionId)
        {
            return this
                .CreateRolesRequestBuilder("GET", CerberusPaths.GetServiceRoles(request.Service), sessionId)
                .Build();
        }

        public Request AddRole(
            AddRoleRequest request,
            string sessionId)
        {
            // The path uses the service and name inside request.Role, and the role itself becomes
            // the body.
            return this
                .CreateRolesRequestBuilder("PUT", CerberusPaths.AddRole(request.Role.Service, request.Role.Name), sessionId)
                .SetBody(request.Role)
                .Build();
        }

        public Request PatchRole(
            PatchRoleRequest request,
            string sessionId)
        {
            // Same shape as AddRole, but sent as PATCH.
            return this
                .CreateRolesRequestBuilder("PATCH", CerberusPaths.PatchRole(request.Role.Service, request.Role.Name), sessionId)
                .SetBody(request.Role)
                .Build();
        }

        public Request DeleteRole(
            DeleteRoleRequest request,
            string sessionId)
        {
            // The path comes from the service and role names; a DELETE with no body.
            return this
                .CreateRolesRequestBuilder("DELETE", CerberusPaths.DeleteRole(request.Service, request.Role), sessionId)
                .Build();
        }

        public Request SearchWithPermittedObjects(
            SearchRolesWithPermittedObjectsRequest request,
            string sessionId)
        {
            // The only method with a fixed path,
            // cerberus/v2.3/roles/search-with-permitted-objects. The service and pagination values
            // from the request are appended before the whole request is set as the body.
            return builderFactory
                .CreateRequestBuilderWithSessionId("POST", "cerberus/v2.3/roles/search-with-permitted-objects", sessionId)
                .AppendService(request)
                .AppendPagination(request)
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// A thin wrapper; the session id is optional.
        /// </summary>
        private RequestBuilder CreateRolesRequestBuilder(string method, string path, string clientSessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId(method, path, clientSessionId);
        }
    }
}
