/*
 * Turns address-service request models into ClusterClient Request objects without sending them.
 * Each method starts a builder from the shared RequestBuilderFactory, puts its route under the v1/
 * prefix, adds whatever body, version and query parts the endpoint needs, and finishes with Build.
 * Pack variants are POSTs whose body carries a collection, while most single lookups are GETs.
 */
using System;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Addresses
{
    internal class AddressesRequestFactory : IAddressesRequestsFactory
    {
        private readonly RequestBuilderFactory factory;
        /// <summary>
        /// Joined straight onto each relative route, so it keeps its trailing slash: v1/ plus
        /// fias/suggest gives v1/fias/suggest.
        /// </summary>
        private const string ApiVersion = "v1/";
        public AddressesRequestFactory(IAuthenticationProvider provider)
        {
            factory = new RequestBuilderFactory(provider);
        }

        public Request DecodeByFiasRequest(DecodeByFiasRequest request)
        {
            return factory.CreateRequestBuilderWithoutSessionId($"GET",$"{ApiVersion}fias/codes/{request.Code}")
				.SetVersion(request)
				.Build();
        }

        public Request DecodeByAoIdRequest(Guid aoid)
        {
            // The Guid interpolates in its default hyphenated form, 8-4-4-4-12 hex digits, right
            // after v1/fias/aoids/.
            return factory.CreateRequestBuilderWithoutSessionId($"GET",$"{ApiVersion}fias/aoids/{aoid}")
					.Build();
        }

        public Request DecodeByFiasPackRequest(DecodeByFiasPackRequest request)
        {
            return factory.CreateRequestBuilderWithoutSessionId($"POST",$"{ApiVersion}fias/codes/decodepack")
				.SetBody(new { request.Codes })
				.SetVersion(request)
                .Build();
        }

        public Request SuggestByFiasRequest(DataModel.SuggestByFiasRequest request)
        {
            return factory.CreateRequestBuilderWithoutSessionId($"GET",$"{ApiVersion}fias/suggest")
				.SetSuggestByFiasRequest(request)
				.SetVersion(request)
                .Build();
        }

        public Request CountriesRequest(CountriesRequest request)
        {
            // Prefix goes into the query on every call, but limit only when the request sets it,
            // so a null Limit leaves the parameter out.
            var builder = factory.CreateRequestBuilderWithoutSessionId($"GET",$"{ApiVersion}countries")
                .AppendToQuery("prefix", request.Prefix);
            if (request.Limit.HasValue)
                builder.AppendToQuery("limit", request.Limit.Value);
            return builder.Build();
        }

        public Request VerificationRequest(VerificationRequest request)
        {
            // KladrCompatible is fixed to the string false here and in the pack variant.
            return factory.CreateRequestBuilderWithoutSessionId($"POST",$"{ApiVersion}verify")
				.SetBody(new { request.Address })
                .SetVersion(request)
				.AppendToQuery("KladrCompatible", "false")
                .Build();
        }

        public Request VerificationPackRequest(VerificationPackRequest request)
        {
            return factory.CreateRequestBuilderWithoutSessionId($"POST",$"{ApiVersion}verifypack")
				.SetBody(new { request.Addresses })
				.SetVersion(request)
				.AppendToQuery("KladrCompatible", "false")
                .Build();
        }

        public Request ResolveRequest(ResolveRequest request)
        {
            // Unlike the methods above, this one starts from the session-id builder and passes
            // null as the session id.
            var builder = factory
                .CreateRequestBuilderWithSessionId($"GET", $"{ApiVersion}resolve", null)
                .AppendToQuery("address", request.Address)
                .SetVersion(request);
            // A null or empty ModelId leaves model_id out of the query.
            if (!string.IsNullOrEmpty(request.ModelId))
                builder.AppendToQuery("model_id", request.ModelId);
            return builder.Build();
        }

        public Request ResolvePackRequest(ResolvePackRequest request)
        {
            var builder = factory
                .CreateRequestBuilderWithSessionId($"POST", $"{ApiVersion}resolvepack", null)
                .SetBody(new { request.Addresses })
                .SetVersion(request);
            if (!string.IsNullOrEmpty(request.ModelId))
                builder.AppendToQuery("model_id", request.ModelId);
            return builder.Build();
        }
    }
}
