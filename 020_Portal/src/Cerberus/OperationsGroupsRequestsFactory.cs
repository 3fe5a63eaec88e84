/*
 * Builds create, list, update and delete requests for operations groups, all sent to the single
 * operations-groups path. Create and update put the whole request in the body. List and delete
 * carry their identifiers as query parameters: service for listing, and service plus group name
 * for deletion. Every method goes through the private RequestBuilder helper, which forwards verb,
 * path and session id to the shared RequestBuilderFactory.
 */
using JetBrains.Annotations;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Cerberus
{
    internal class OperationsGroupsRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public OperationsGroupsRequestsFactory(IAuthenticationProvider authProvider) => builderFactory = new RequestBuilderFactory(authProvider);

        [NotNull]
        public Request CreateOperationsGroup(CreateOperationsGroupRequest request, string sessionId)
        {
            // The group is identified only through the serialized request body, because the path
            // holds no service or group name.
            return
                RequestBuilder(
                                "POST",
                               CerberusPaths.OperationsGroups,
                                                                   sessionId)
                   .SetBody(request)
                   .Build();
        }

        [NotNull]
        public Request GetOperationsGroups(GetOperationsGroupsRequest request, string sessionId)
        {
            // Listing is filtered by service only; no paging parameters are sent.
            return
                RequestBuilder(
                                "GET",
                               CerberusPaths.OperationsGroups,
                                                                   sessionId)
                   .AppendToQuery("service", request.Service)
                   .Build();
        }

        [NotNull]
        public Request UpdateOperationsGroup(UpdateOperationsGroupRequest request, string sessionId)
        {
            return
                RequestBuilder(
                                "PATCH",
                               CerberusPaths.OperationsGroups,
                                                                     sessionId)
                   .SetBody(request)
                   .Build();
        }

        [NotNull]
        public Request DeleteOperationsGroup(DeleteOperationsGroupRequest request, string sessionId)
        {
            // Deleting group admin-tools in service billing gives DELETE
            // cerberus/v1.6/operations-groups with service=billing and
            // operations-group=admin-tools in the query.
            return
                RequestBuilder(
                                "DELETE",
                               CerberusPaths.OperationsGroups,
                                                                     sessionId)
                   .AppendToQuery("service", request.Service)
                   .AppendToQuery("operations-group", request.Name)
                   .Build();
        }

        /// <summary>
        /// The private helper shares its name with the RequestBuilder type it returns and only
        /// forwards to CreateRequestBuilderWithSessionId.
        /// </summary>
        private RequestBuilder RequestBuilder(
            string                             method,
            string                             path,
            string                             clientSessionId = null) =>
            builderFactory.CreateRequestBuilderWithSessionId(method, path, clientSessionId);
    }
}
