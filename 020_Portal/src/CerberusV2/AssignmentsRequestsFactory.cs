/*
 * Builds the HTTP requests that read and replace a principal's role assignments in one service.
 * Both methods target the principal-roles path for the principal's type and add the service as a
 * query parameter. They add a principal id only when the request carries one.
 */
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.Common.Cerberus;
using Vostok.Clusterclient.Core.Model;

namespace Portal.CerberusV2
{
    internal class AssignmentsRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        /// <summary>
        /// The builder factory wraps the given authentication provider and is reused by both
        /// methods.
        /// </summary>
        public AssignmentsRequestsFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        /// <summary>
        /// Example: a principal with type Foo and id "7" gives GET
        /// cerberus/v2.3/principals/foo/roles with service and principal-id=7 in the query.
        /// </summary>
        public Request GetPrincipalRoles(GetPrincipalAssignmentsRequest request, string sessionId)
        {
            var builder = builderFactory
                .CreateRequestBuilderWithSessionId("GET", CerberusPaths.Assignments.PrincipalRoles(request.Principal.Type), sessionId)
                .AppendToQuery(CerberusPaths.Parameters.Service, request.Service);

            // A null or empty id leaves principal-id out of the query, so the request names only
            // the principal type and service.
            if (string.IsNullOrEmpty(request.Principal.Id))
            {
                return builder.Build();
            }

            return builder
                .AppendToQuery(CerberusPaths.Parameters.PrincipalId, request.Principal.Id)
                .Build();
        }

        /// <summary>
        /// The whole request object, including service and principal, is sent as the body, not just
        /// the new roles.
        /// </summary>
        public Request UpdatePrincipalRoles(UpdatePrincipalAssignmentsRequest request, string sessionId)
        {
            var builder = builderFactory
                .CreateRequestBuilderWithSessionId("POST", CerberusPaths.Assignments.PrincipalRoles(request.Principal.Type), sessionId)
                .AppendToQuery(CerberusPaths.Parameters.Service, request.Service)
                .SetBody(request);

            if (string.IsNullOrEmpty(request.Principal.Id))
            {
                return builder.Build();
            }

            return builder
                .AppendToQuery(CerberusPaths.Parameters.PrincipalId, request.Principal.Id)
                .Build();
        }
    }
}
