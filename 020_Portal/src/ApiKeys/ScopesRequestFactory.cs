/*
 * Builds requests for scopes under "apikeys/v3.0/scopes". Single-scope get, patch and delete
 * address the scope by its escaped Name. Create posts to the collection. Batch get posts to
 * "scopes/get-batch", and search sends names as repeated "name" query parameters.
 */
using Portal.ApiKeys;
using Vostok.Clusterclient.Core.Model;
using Portal.Common;

namespace Portal.ApiKeys
{
    internal class ScopesRequestFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public ScopesRequestFactory(RequestBuilderFactory builderFactory)
        {
            this.builderFactory = builderFactory;
        }

        public ScopesRequestFactory(IAuthenticationProvider authProvider)
            : this(new RequestBuilderFactory(authProvider))
        {
        }

        public Request CreateRequest(CreateScopeRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("POST", ApiKeysPaths.Scopes)
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// Get and Delete carry no body; only the name in the path identifies the scope.
        /// </summary>
        public Request GetRequest(GetScopeRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("GET", ApiKeysPaths.Scope(request.Name))
                .Build();
        }

        public Request PatchRequest(PatchScopeRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("PATCH", ApiKeysPaths.Scope(request.Name))
                .SetBody(request)
                .Build();
        }

        public Request DeleteRequest(DeleteScopeRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("DELETE", ApiKeysPaths.Scope(request.Name))
                .Build();
        }

        /// <summary>
        /// The batch request carries its contents in the POST body rather than the query string.
        /// </summary>
        public Request GetBatchRequest(GetScopeBatchRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("POST", ApiKeysPaths.ScopesBatch)
                .SetBody(request)
                .Build();
        }

        public Request SearchRequest(SearchScopesRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("GET", ApiKeysPaths.Scopes)
                .AppendToQueryMany(ApiKeysPaths.NameParameter, request.Names)
                .Build();
        }
    }
}
