/*
 * Turns typed API key requests into ClusterClient Request objects without sending them. Every
 * method takes a builder from the shared RequestBuilderFactory, created without a session id, and
 * picks the HTTP method and path from ApiKeysPaths. It then adds a body or query parameters and
 * calls Build. MasterApiKeyClient passes the resulting requests to its sender.
 */
using Vostok.Clusterclient.Core.Model;
using Portal.ApiKeys.Responses;
using Portal.Common;

namespace Portal.ApiKeys
{
    internal class ApiKeysRequestFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public ApiKeysRequestFactory(RequestBuilderFactory builderFactory)
             => this.builderFactory = builderFactory;

        /// <summary>
        /// This overload creates its own RequestBuilderFactory from the authentication provider.
        /// </summary>
        public ApiKeysRequestFactory(IAuthenticationProvider authProvider)
                    : this(new RequestBuilderFactory(authProvider))
        {
        }

        public Request IssueRequest(IssueKeyRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("POST", ApiKeysPaths.Keys)
                .SetBody(request)
                .Build();
        }

        public Request PatchRequest(PatchKeyRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("PATCH", ApiKeysPaths.Keys)
                .SetBody(request)
                .Build();
        }

        public Request RevokeRequest(RevokeKeyRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("POST", ApiKeysPaths.RevokeKey)
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// The search filters travel only in the query string. List filters go through
        /// AppendToQueryMany, and the single name goes through AppendToQuery.
        /// </summary>
        public Request SearchRequest(SearchKeysRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("GET", ApiKeysPaths.Keys)
                .AppendToQueryMany(ApiKeysPaths.StatusParameter, request.Statuses)
                .AppendToQueryMany(ApiKeysPaths.PackageParameter, request.Packages)
                .AppendToQuery(ApiKeysPaths.NameParameter, request.Name)
                .Build();
        }

        /// <summary>
        /// Claims and attributes are put in the query, and the whole request, key included, is also
        /// sent as the POST body.
        /// </summary>
        public Request ResolveKeyRequest(ResolveKeyRequestV2 request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("POST", ApiKeysPaths.ResolveKey)
                .AppendToQueryMany(ApiKeysPaths.ClaimParameter, request.Claims)
                .AppendToQueryMany(ApiKeysPaths.AttributeParameter, request.Attributes)
                .SetBody(request)
                .Build();
        }

        public Request ResolveClientRequest(ResolveClientRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("POST", ApiKeysPaths.ResolveClient)
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// A single key is fetched with a POST to "keys/key" that carries the request in the body,
        /// so the key is not placed in the URL path.
        /// </summary>
        public Request GetRequest(GetKeyRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("POST", ApiKeysPaths.SingleKey)
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// Targets the v1.4 search path. The only query parameter added is the filter that
        /// SetSearchRequest appends when one is set.
        /// </summary>
        internal Request SearchRequestV1(SearchApiKeyRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("GET", ApiKeysPaths.SearchV1)
                .SetSearchRequest(request)
                .Build();
        }
    }
}
