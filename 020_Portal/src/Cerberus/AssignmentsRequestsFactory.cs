/*
 * Builds the Cerberus requests that read and change a principal's role assignments within one
 * service. Each call asks the shared builder factory for a session-bound request on the path for
 * the principal's type and adds the service as a query parameter. An update also sends the whole
 * request object as the body.
 */
using Portal.Common;
using Portal.Common.Cerberus;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Cerberus
{
    internal class AssignmentsRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public AssignmentsRequestsFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        /// <summary>
        /// The principal-id parameter is added only when the id is non-empty, so an empty or null
        /// id gives a request addressed by principal type alone; UpdatePrincipalRoles follows the
        /// same rule.
        /// </summary>
        public Request GetPrincipalRoles(GetPrincipalAssignmentsRequest request, string sessionId)
        {
            var builder = builderFactory.CreateRequestBuilderWithSessionId("GET", CerberusPaths.PrincipalRoles(request.Principal.Type), sessionId)
                .AppendToQuery("service", request.Service);

            if (!string.IsNullOrEmpty(request.Principal.Id))
                builder.AppendToQuery("principal-id", request.Principal.Id);

            return builder.Build();
        }

        public Request UpdatePrincipalRoles(UpdatePrincipalAssignmentsRequest request, string sessionId)
        {
            var builder = builderFactory.CreateRequestBuilderWithSessionId("POST", CerberusPaths.PrincipalRoles(request.Principal.Type), sessionId)
                    .AppendToQuery("service", request.Service)
                    .SetBody(request);

            if (!string.IsNullOrEmpty(request.Principal.Id))
                builder.AppendToQuery("principal-id", request.Principal.Id);

            return builder.Build();
        }
    }
}
