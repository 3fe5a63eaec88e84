/*
 * Builds Cerberus v2.3 HTTP requests for creating, listing, updating and deleting operations
 * groups. Each method starts from a builder that gets authentication from the provider and the
 * caller's session id. Create and update then add a body, while list and delete add query
 * parameters, before Build.
 */
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Vostok.Clusterclient.Core.Model;

namespace Portal.CerberusV2
{
    internal class OperationsGroupsRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public OperationsGroupsRequestsFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        /// <summary>
        /// The whole request object is serialized as the body; nothing is put in the query.
        /// </summary>
        public Request CreateOperationsGroup(CreateOperationsGroupRequest request, string sessionId)
        {
            return RequestBuilder("POST", "cerberus/v2.3/operations-groups", sessionId)
                .SetBody(request)
                .Build();
        }

        public Request GetOperationsGroups(GetOperationsGroupsRequest request, string sessionId)
        {
            return RequestBuilder("GET", "cerberus/v2.3/operations-groups", sessionId)
                .AppendToQuery("service", request.Service)
                .Build();
        }

        public Request UpdateOperationsGroup(UpdateOperationsGroupRequest request, string sessionId)
        {
            return RequestBuilder("PATCH", "cerberus/v2.3/operations-groups", sessionId)
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// Delete identifies the group only through the query: service, then operations-group taken
        /// from request.Name.
        /// </summary>
        public Request DeleteOperationsGroup(DeleteOperationsGroupRequest request, string sessionId)
        {
            return RequestBuilder("DELETE", "cerberus/v2.3/operations-groups", sessionId)
                .AppendToQuery("service", request.Service)
                .AppendToQuery("operations-group", request.Name)
                .Build();
        }

        /// <summary>
        /// The single point where method, path and session id reach RequestBuilderFactory; the
        /// session id defaults to null.
        /// </summary>
        private RequestBuilder RequestBuilder(string method, string path, string clientSessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId(method, path, clientSessionId);
        }
    }
}
