/*
 * Builds requests for the claims resource under "apikeys/v3.0/claims". Create and search use the
 * collection path. Patch, get and delete put the escaped claim name in the path through
 * ApiKeysPaths.Claim.
 */
using Vostok.Clusterclient.Core.Model;
using Portal.Common;

namespace Portal.ApiKeys
{
    internal class ClaimsRequestFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public ClaimsRequestFactory(RequestBuilderFactory builderFactory)
        {
            this.builderFactory = builderFactory;
        }

        public ClaimsRequestFactory(IAuthenticationProvider authProvider)
            : this(new RequestBuilderFactory(authProvider))
        {
        }

        public Request CreateRequest(CreateClaimRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("POST", ApiKeysPaths.Claims)
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// The claim name from the request is used both to address the claim in the path and, as
        /// part of the request object, in the body.
        /// </summary>
        public Request PatchRequest(PatchClaimRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("PATCH", ApiKeysPaths.Claim(request.Name))
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// This request and DeleteRequest take only the claim name and carry no body.
        /// </summary>
        public Request GetRequest(string claim)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("GET", ApiKeysPaths.Claim(claim))
                .Build();
        }

        /// <summary>
        /// Every requested name becomes a "name" query parameter on the collection path.
        /// </summary>
        public Request SearchRequest(SearchClaimsRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("GET", ApiKeysPaths.Claims)
                .AppendToQueryMany(ApiKeysPaths.NameParameter, request.Names)
                .Build();
        }

        public Request DeleteRequest(string claim)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId("DELETE", ApiKeysPaths.Claim(claim))
                .Build();
        }
    }
}
