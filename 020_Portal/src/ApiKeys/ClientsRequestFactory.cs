/*
 * Builds requests for clients under "apikeys/v3.0/clients". Operations on one client address it by
 * the Guid in request.Id through ApiKeysPaths helpers. Sub-resources such as claims, attributes,
 * OIDC settings and OIDC scopes each get their own PATCH path under the client. Archive and
 * restore are POST actions on the client path. Nothing is sent here; the methods only assemble and
 * build requests.
 */
using Vostok.Clusterclient.Core.Model;
using Portal.Common;

namespace Portal.ApiKeys
{
    internal class ClientsRequestFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public ClientsRequestFactory(RequestBuilderFactory builderFactory)
        {
            this.builderFactory = builderFactory;
        }

        public ClientsRequestFactory(IAuthenticationProvider authProvider) 
            : this(new RequestBuilderFactory(authProvider))
        {
        }

        public Request CreateRequest(CreateClientRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("POST", ApiKeysPaths.Clients)
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// The body also carries Id, which is already in the path.
        /// </summary>
        public Request PatchRequest(PatchClientRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("PATCH", ApiKeysPaths.Client(request.Id))
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// Claims, attributes and the two OIDC parts are patched at separate sub-paths, so changing
        /// one of them does not send the others.
        /// </summary>
        public Request PatchClaimsRequest(PatchClientClaimsRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("PATCH", ApiKeysPaths.ClientClaims(request.Id))
                .SetBody(request)
                .Build();
        }

        public Request PatchAttributesRequest(PatchClientAttributesRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("PATCH", ApiKeysPaths.ClientAttributes(request.Id))
                .SetBody(request)
                .Build();
        }

        public Request PatchOidcSettingsRequest(PatchClientOidcSettingsRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("PATCH", ApiKeysPaths.ClientOidcSettings(request.Id))
                .SetBody(request)
                .Build();
        }

        public Request PatchOidcScopesRequest(PatchClientOidcScopesRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("PATCH", ApiKeysPaths.ClientOidcScopes(request.Id))
                .SetBody(request)
                .Build();
        }

        public Request GetRequest(System.Guid clientId)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("GET", ApiKeysPaths.Client(clientId))
                .Build();
        }

        /// <summary>
        /// Only the Id is used; the rest of the DeleteClientRequest is not sent, because no body is
        /// set.
        /// </summary>
        public Request DeleteRequest(DeleteClientRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("DELETE", ApiKeysPaths.Client(request.Id))
                .Build();
        }

        /// <summary>
        /// Archive and restore are POSTs to "clients/{id}/archive" and "clients/{id}/restore" that
        /// include the request as the body.
        /// </summary>
        public Request ArchiveRequest(ArchiveClientRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("POST", ApiKeysPaths.ArchiveClient(request.Id))
                .SetBody(request)
                .Build();
        }

        public Request RestoreRequest(RestoreClientRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("POST", ApiKeysPaths.RestoreClient(request.Id))
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// Every filter is passed to the builder unconditionally, and lists go through
        /// AppendToQueryMany. Skip and Take supply paging through the "skip" and "take" parameters.
        /// </summary>
        public Request SearchRequest(SearchClientsRequest request)
        {
            var builder = builderFactory.CreateRequestBuilderWithoutSessionId("GET", ApiKeysPaths.Clients)
                .AppendToQuery(ApiKeysPaths.ArchivedParameter, request.Archived)
                .AppendToQuery(ApiKeysPaths.NameParameter, request.Name)
                .AppendToQueryMany(ApiKeysPaths.PackageParameter, request.Packages)
                .AppendToQueryMany(ApiKeysPaths.ClaimParameter, request.Claims)
                .AppendToQueryMany(ApiKeysPaths.IdParameter, request.Ids)
                .AppendToQueryMany(ApiKeysPaths.ApiScopeParameter, request.ApiScopes)
                .AppendToQuery(ApiKeysPaths.OidcParameter, request.Oidc)
                .AppendToQuery(ApiKeysPaths.SkipParameter, request.Skip)
                .AppendToQuery(ApiKeysPaths.TakeParameter, request.Take);

            // The attributes filter is added only when it is set, and it is sent in its ToString
            // form under "attributesFilter".
            if (request.AttributesFilter != null)
                builder.AppendToQuery(ApiKeysPaths.AttributesFilterParameter, request.AttributesFilter.ToString());

            return builder.Build();
        }

        /// <summary>
        /// This overload searches by API key with a POST to "clients/search-by-key" that carries
        /// the request in the body, so the key stays out of the URL.
        /// </summary>
        public Request SearchRequest(SearchClientsByApiKeyRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("POST", ApiKeysPaths.ClientsByKey)
                .SetBody(request)
                .Build();
        }
    }
}
