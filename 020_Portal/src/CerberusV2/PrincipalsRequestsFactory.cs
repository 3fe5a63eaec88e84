/*
 * Builds Cerberus v2.3 requests for searching and counting principals within a service. Each
 * method appends the service first. Where the endpoint uses them, it then appends type filters,
 * the ignore-deleted flag and take/skip, all through the shared extension methods. POST searches
 * also serialize the request as the body, while GET searches and the count carry everything in the
 * query.
 */
using Vostok.Clusterclient.Core.Model;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.CerberusV2;

namespace Portal.CerberusV2
{
    internal class PrincipalsRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public PrincipalsRequestsFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        /// <summary>
        /// Filters by a single optional principal type, unlike the permitted-objects and in-service
        /// calls, which accept a list.
        /// </summary>
        public Request SearchWithAssignment(SearchPrincipalsWithAssignmentRequest request, string sessionId)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("POST", "cerberus/v2.3/principals/search-with-roles", sessionId)
                .AppendService(request)
                .AppendPrincipalType(request.Type)
                .AppendIgnoreDeletedPrincipals(request.IgnoreDeletedPrincipals)
                .AppendPagination(request)
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// Has no paging and no ignore-deleted flag. The query text and both lists go into the
        /// query string, and a null or empty list adds nothing.
        /// </summary>
        public Request SearchByQuery(SearchPrincipalsByQueryRequest request, string sessionId)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("GET", "cerberus/v2.3/principals/search-by-query", sessionId)
                .AppendService(request)
                .AppendToQuery("query", request.SearchQuery)
                .AppendPrincipalTypes(request.PrincipalTypes)
                .AppendPrincipalTypeRestrictions(request.PrincipalTypeRestrictions)
                .Build();
        }

        /// <summary>
        /// Same parameter order as SearchWithAssignment, sent to the search-with-permissions
        /// endpoint with the request as the body.
        /// </summary>
        public Request SearchWithPermissions(SearchPrincipalsWithPermissionsRequest request, string sessionId)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("POST", "cerberus/v2.3/principals/search-with-permissions", sessionId)
                .AppendService(request)
                .AppendPrincipalType(request.Type)
                .AppendIgnoreDeletedPrincipals(request.IgnoreDeletedPrincipals)
                .AppendPagination(request)
                .SetBody(request)
                .Build();
        }

        public Request SearchWithPermittedObjects(SearchPrincipalsWithPermittedObjectsRequest request, string sessionId)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("POST", "cerberus/v2.3/principals/search-with-permitted-objects", sessionId)
                .AppendService(request)
                .AppendPrincipalTypes(request.PrincipalTypes)
                .AppendIgnoreDeletedPrincipals(request.IgnoreDeletedPrincipals)
                .AppendPagination(request)
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// A GET, so filters and paging go only into the query string; AppendPrincipalTypes drops
        /// duplicate types before adding them.
        /// </summary>
        public Request SearchPrincipalsWithRights(SearchPrincipalsWithRightsRequest request, string sessionId)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("GET", "cerberus/v2.3/principals/search-in-service", sessionId)
                .AppendService(request)
                .AppendPrincipalTypes(request.PrincipalTypes)
                .AppendIgnoreDeletedPrincipals(request.IgnoreDeletedPrincipals)
                .AppendPagination(request)
                .Build();
        }

        /// <summary>
        /// Builds exactly the query of SearchPrincipalsWithRights, take and skip included, but
        /// sends it to the count endpoint.
        /// </summary>
        public Request CountPrincipalsWithRights(SearchPrincipalsWithRightsRequest request, string sessionId)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("GET", "cerberus/v2.3/principals/count-in-service", sessionId)
                .AppendService(request)
                .AppendPrincipalTypes(request.PrincipalTypes)
                .AppendIgnoreDeletedPrincipals(request.IgnoreDeletedPrincipals)
                .AppendPagination(request)
                .Build();
        }
    }
}
