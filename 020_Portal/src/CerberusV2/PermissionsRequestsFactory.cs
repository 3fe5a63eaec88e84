/*
 * Turns Cerberus permission requests into v2.3 HTTP requests against the role and principal
 * permission endpoints. Single reads use GET with the service plus either a role or a principal in
 * the query. Batch reads use POST with the whole request as the body. Set chooses its endpoint
 * from the recipient's runtime type and sends only the update as the body. Every method uses a
 * RequestBuilderFactory built from the authentication provider and passes on the caller's session
 * id.
 */
using System;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Portal.DataModel.CerberusV2;
using Vostok.Clusterclient.Core.Model;
using GetPrincipalPermissionsRequest = Portal.DataModel.CerberusV2.GetPrincipalPermissionsRequest;
using SetPermissionsRequest = Portal.DataModel.CerberusV2.SetPermissionsRequest;
using PrincipalPermittee = Portal.DataModel.CerberusV2.PrincipalPermittee;
using RolePermittee = Portal.DataModel.CerberusV2.RolePermittee;

namespace Portal.CerberusV2
{
    internal class PermissionsRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public PermissionsRequestsFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        /// <summary>
        /// The request type picks the role or principal overload; for principals, AppendPrincipal
        /// skips both principal parameters when Principal is null.
        /// </summary>
        public Request Get(GetRolePermissionsRequest request, string sessionId)
            => builderFactory.CreateRequestBuilderWithSessionId("GET", "cerberus/v2.3/permissions/role", sessionId)
                .AppendService(request)
                .AppendRole(request.Role)
                .Build();

        public Request Get(GetPrincipalPermissionsRequest request, string sessionId)
            => builderFactory.CreateRequestBuilderWithSessionId("GET", "cerberus/v2.3/permissions/principal", sessionId)
                .AppendService(request)
                .AppendPrincipal(request.Principal)
                .Build();

        /// <summary>
        /// The service goes into the query and the whole request object is set as the body.
        /// </summary>
        public Request BatchGet(GetRolesPermissionsBatchRequest request, string sessionId)
            => builderFactory.CreateRequestBuilderWithSessionId("POST", "cerberus/v2.3/permissions/role/batch", sessionId)
                .AppendService(request)
                .SetBody(request)
                .Build();

        public Request BatchGet(GetPrincipalsPermissionsBatchRequest request, string sessionId)
            => builderFactory.CreateRequestBuilderWithSessionId("POST", "cerberus/v2.3/permissions/principal/batch", sessionId)
                .AppendService(request)
                .SetBody(request)
                .Build();

        public Request Set(SetPermissionsRequest request, string sessionId)
        {
            RequestBuilder builder;

            // A PrincipalPermittee targets the principal path with principal-type and
            // principal-id, and a RolePermittee targets the role path with its name. Any other
            // type, including a null recipient, matches default and throws before a request is
            // built.
            switch (request.Recipient)
            {
                case PrincipalPermittee principal:
                    builder = builderFactory.CreateRequestBuilderWithSessionId("POST", "cerberus/v2.3/permissions/principal", sessionId)
                        .AppendPrincipal(principal.Principal);
                    break;
                case RolePermittee role:
                    builder = builderFactory.CreateRequestBuilderWithSessionId("POST", "cerberus/v2.3/permissions/role", sessionId)
                        .AppendRole(role.Name);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Only request.Update is serialized; the recipient already travels in the query, and
            // the service is appended after it.
            return builder
                .AppendService(request)
                .SetBody(request.Update)
                .Build();
        }

        /// <summary>
        /// Same query shape as the principal Get, but aimed at the cumulative endpoint.
        /// </summary>
        public Request GetCumulative(GetPrincipalPermissionsRequest request, string sessionId)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("GET", "cerberus/v2.3/permissions/principal/cumulative", sessionId)
                .AppendService(request)
                .AppendPrincipal(request.Principal)
                .Build();
        }
    }
}
