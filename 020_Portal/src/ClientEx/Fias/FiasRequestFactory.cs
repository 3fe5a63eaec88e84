/*
 * Builds HTTP requests for an address-registry service, one method per operation. Each method
 * creates a builder without a session id on a path under "fias/v1.2/", attaches the version, body
 * and query parameters taken from the request object, and calls Build. Several methods reject
 * missing required input with ArgumentException before any builder is created. All methods share
 * one builder factory made from the authentication provider. Nothing here sends a request; the
 * caller passes the built Request to a client.
 */
using System;
using Portal.ClientEx.Common;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Fias.Requests;
using Vostok.Clusterclient.Core.Model;

namespace Portal.ClientEx.Fias
{
    internal class FiasRequestFactory
    {
        private const string ApiVersion = "v1.2/";
        /// <summary>
        /// Every path is appended to this prefix, so "addresses/regions" becomes
        /// "fias/v1.2/addresses/regions". Changing it moves all endpoints at once.
        /// </summary>
        private const string Prefix = "fias/v1.2/";
        private readonly RequestBuilderFactory factory;

        public FiasRequestFactory(IAuthenticationProvider authProvider)
        {
            this.factory = new RequestBuilderFactory(authProvider);
        }

        /// <summary>
        /// The address id goes into the path, and the full-address and division flags go into the
        /// query.
        /// </summary>
        public Request GetAddressRequest(GetAddressRequest request)
        {
            return this.factory
                .CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + $"addresses/{request.FiasId}")
                .SetVersion(request.Version)
                .AppendToQuery("fullAddress", request.FullAddress)
                .AppendToQuery("division", request.Division)
                .Build();
        }

        /// <summary>
        /// Sends the same id to the structural endpoint, passing the schema from the request
        /// instead of the full-address flag.
        /// </summary>
        public Request ResolveFiasIdRequest(GetAddressRequest request)
        {
            return this.factory
                .CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + $"addresses/structural/{request.FiasId}")
                .SetVersion(request.Version)
                .AppendToQuery("division", request.Division)
                .AppendToQuery("schema", request.Schema)
                .Build();
        }

        /// <summary>
        /// The historical snapshot is looked up by its own id and sends no version.
        /// </summary>
        public Request GetAddressHistoricalSnapshotRequest(GetAddressHistoricalSnapshotRequest request)
        {
            return this.factory
                .CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + $"addresses/history/aoid/{request.Id}")
                .AppendToQuery("fullAddress", request.FullAddress)
                .AppendToQuery("division", request.Division)
                .Build();
        }

        public Request DecodeAoGuidsRequest(DecodeAOGuidsRequest request)
        {
            // A null or empty id array is rejected before building. The POST body is the raw
            // array.
            if (request.AOGuids == null || request.AOGuids.Length == 0)
            {
                throw new ArgumentException("AOGuids must be specified");
            }

            return this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Post, Prefix + $"addresses/aoguids")
                .SetBody(request.AOGuids)
                .SetVersion(request.Version)
                .AppendToQuery("actual", request.Actual)
                .AppendToQuery("fullAddress", request.FullAddress)
                .AppendToQuery("division", request.Division)
                .Build();
        }

        /// <summary>
        /// The schema is fixed to Gar rather than read from the request, so this builds the same
        /// request as GetGarHouseInfoRequest.
        /// </summary>
        public Request GetHouseInfoRequest(GetHouseInfoRequest request)
        {
            return this.factory
                .CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + $"houses/{request.FiasId}")
                .SetVersion(request.Version)
                .AppendToQuery("division", request.Division)
                .AppendToQuery("schema", DataModel.Fias.Entitites.FiasSchema.Gar)
                .Build();
        }

        public Request GetGarHouseInfoRequest(GetHouseInfoRequest request)
        {
            return this.factory
                .CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + $"houses/{request.FiasId}")
                .SetVersion(request.Version)
                .AppendToQuery("division", request.Division)
                .AppendToQuery("schema", DataModel.Fias.Entitites.FiasSchema.Gar)
                .Build();
        }

        public Request SearchStructuredAddressRequest(SearchStructuredAddressRequest request)
        {
            // A null or empty address is rejected. MinLevel is sent under the name "level", and
            // RemoveAbbreviations under "removeAbbreviation".
            if (string.IsNullOrEmpty(request.Address))
            {
                throw new ArgumentException("Address must be specified");
            }

            return this.factory
                .CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + $"addresses/resolve")
                .AppendToQuery("address", request.Address)
                .SetVersion(request.Version)
                .AppendToQuery("actual", request.Actual)
                .AppendToQuery("removeAbbreviation", request.RemoveAbbreviations)
                .AppendToQuery("level", request.MinLevel)
                .AppendToQuery("limit", request.Limit)
                .AppendToQuery("division", request.Division)
                .AppendToQuery("schema", request.Schema)
                .Build();
        }

        /// <summary>
        /// The postal code is written into the path through ToString, not sent as a query
        /// parameter.
        /// </summary>
        public Request SearchAddressByZipCodeRequest(SearchAddressesByZipCode request)
        {
            return this.factory
                .CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + $"addresses/postal/" + request.Code.ToString())
                .SetVersion(request.Version)
                .AppendToQuery("actual", request.Actual)
                .AppendToQuery("limit", request.Limit)
                .AppendToQuery("division", request.Division)
                .Build();
        }

        public Request SearchAddressRequest(SearchAddressRequest request)
        {
            var requestBuilder = this.factory
                .CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + $"addresses")
                .SetVersion(request.Version)
                .AppendToQuery("prefix", request.Prefix)
                .AppendToQuery("fullAddress", request.FullAddress)
                .AppendToQuery("directParent", request.DirectParent)
                .AppendToQuery("actual", request.Actual)
                .AppendToQuery("limit", request.Limit)
                .AppendToQuery("division", request.Division)
                .AppendToQuery("parentFiasId", request.ParentFiasId);

            // Levels are sent as repeated "level[]" entries, one per value; for example, levels 1
            // and 3 append level[]=1 and level[]=3. A null list adds none. The return value of
            // AppendToQuery is not used, so each call is relied on to change requestBuilder
            // itself.
            if (request.Level != null)
            {
                foreach (var level in request.Level)
                {
                    requestBuilder.AppendToQuery("level[]", level);
                }
            }

            return requestBuilder.Build();
        }

        public Request SearchHouseInfoRequest(SearchHouseInfoRequest request)
        {
            // A null or empty prefix is rejected. The schema is fixed to Gar whatever the request
            // holds.
            if (string.IsNullOrEmpty(request.Prefix))
            {
                throw new ArgumentException("Prefix must be specified");
            }

            return this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + $"houses")
                .SetVersion(request.Version)
                .AppendToQuery("prefix", request.Prefix)
                .AppendToQuery("parentFiasId", request.ParentFiasId)
                .AppendToQuery("limit", request.Limit)
                .AppendToQuery("division", request.Division)
                .AppendToQuery("schema", DataModel.Fias.Entitites.FiasSchema.Gar)
                .AppendToQuery("suggestUnknownParts", request.SuggestUnknownParts)
                .Build();
        }

        /// <summary>
        /// Builds exactly the same request as SearchHouseInfoRequest, including the fixed Gar
        /// schema.
        /// </summary>
        public Request SearchGarHouseInfoRequest(SearchHouseInfoRequest request)
        {
            if (string.IsNullOrEmpty(request.Prefix))
            {
                throw new ArgumentException("Prefix must be specified");
            }

            return this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + $"houses")
                .SetVersion(request.Version)
                .AppendToQuery("prefix", request.Prefix)
                .AppendToQuery("parentFiasId", request.ParentFiasId)
                .AppendToQuery("limit", request.Limit)
                .AppendToQuery("division", request.Division)
                .AppendToQuery("schema", DataModel.Fias.Entitites.FiasSchema.Gar)
                .AppendToQuery("suggestUnknownParts", request.SuggestUnknownParts)
                .Build();
        }

        /// <summary>
        /// The address items go in the POST body without any check, and the schema and division go
        /// in the query.
        /// </summary>
        public Request ExportHouseRequest(HouseExportRequest request)
        {
            return this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Post, Prefix + $"houses/export")
                .SetVersion(request.Version)
                .SetBody(request.AddressItems)
                .AppendToQuery("schema", request.Schema)
                .AppendToQuery("division", request.Division)
                .Build();
        }

        public Request VerifyRequest(VerificationRequest request)
        {
            // A null or empty address list is rejected. verifyUnknownLevel goes through
            // AppendToQueryMany, unlike the single-valued parameters.
            if (request.Addresses == null || request.Addresses.Length == 0)
            {
                throw new ArgumentException("Addresses must be specified");
            }

            return this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Post, Prefix + $"verify")
                .SetVersion(request.Version)
                .SetBody(request.Addresses)
                .AppendToQuery("actual", request.Actual)
                .AppendToQuery("directParent", request.DirectParent)
                .AppendToQuery("search", request.Search)
                .AppendToQuery("division", request.Division)
                .AppendToQuery("schema", request.Schema)
                .AppendToQueryMany("verifyUnknownLevel", request.VerifyUnknownLevel)
                .Build();
        }

        /// <summary>
        /// A prefix is required. Country search sends only the prefix and the limit, with no
        /// version or division.
        /// </summary>
        public Request SearchCountryRequest(SearchCountryRequest request)
        {
            if (string.IsNullOrEmpty(request.Prefix))
            {
                throw new ArgumentException("Prefix must be specified");
            }
            return this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + $"countries")
                .AppendToQuery("prefix", request.Prefix)
                .AppendToQuery("limit", request.Limit)
                .Build();
        }

        /// <summary>
        /// Takes no parameters and sends a bare GET for the region list.
        /// </summary>
        public Request GetRegionsRequest()
        {
            var builder = this.factory
                .CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + "addresses/regions");

            return builder.Build();
        }

        public Request ResolveRequest(ResolveRequest request)
        {
            if (request.Addresses == null || request.Addresses.Length == 0)
            {
                throw new ArgumentException("Addresses must be specified");
            }

            // The body wraps the addresses in an object with an Addresses property, unlike
            // VerifyRequest, which sends the bare array. model_id travels in the query.
            return this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Post, Prefix + "resolve")
                .AppendToQuery("model_id", request.ModelId)
                .SetVersion(request.Version)
                .SetBody(new { Addresses = request.Addresses })
                .AppendToQuery("division", request.Division)
                .Build();
        }

        /// <summary>
        /// The whole request object is the body, so all its serialized properties are sent and no
        /// division is added to the query.
        /// </summary>
        public Request HeuristicResolveRequest(HeuristicResolveRequest request)
        {
            if (request.Addresses == null || request.Addresses.Length == 0)
            {
                throw new ArgumentException("Addresses must be specified");
            }

            return this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Post, Prefix + "heuristic/resolve")
                .SetVersion(request.Version)
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// The address is required and is the only parameter, sent in the query.
        /// </summary>
        public Request ParseBirthPlaceRequest(BirthPlaceRequest request)
        {
            if (string.IsNullOrEmpty(request.Address))
            {
                throw new ArgumentException("Address must be specified");
            }

            return this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + "heuristic/birthPlaceParser")
                .AppendToQuery("address", request.Address)
                .Build();
        }

        /// <summary>
        /// A null or empty code list is rejected. The codes are sent wrapped in an object with a
        /// Codes property.
        /// </summary>
        public Request GetFiasCodesByKladrCodeRequest(string[] codes)
        {
            if (codes == null || codes.Length == 0)
            {
                throw new ArgumentException("Codes must be specified");
            }

            return this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Post, Prefix + "addresses/codes")
                .SetBody(new { Codes = codes })
                .Build();
        }

        /// <summary>
        /// Room search has no input check and sends no version or division.
        /// </summary>
        public Request SearchRoomInfoRequest(SearchRoomInfoRequest request)
        {
            return this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + $"rooms")
                .AppendToQuery("prefix", request.Prefix)
                .AppendToQuery("parentFiasId", request.ParentFiasId)
                .AppendToQuery("limit", request.Limit)
                .AppendToQuery("suggestUnknownParts", request.SuggestUnknownParts)
                .Build();
        }
        /// <summary>
        /// The room id goes into the path through ToString, and only the version is added.
        /// </summary>
        public Request GetRoomInfoRequest(GetRoomInfoRequest request)
        {
            var reqBuilder = this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + $"rooms/" + request.FiasId.ToString());
            reqBuilder.SetVersion(request.Version);
            return reqBuilder
                .Build();
        }

        /// <summary>
        /// Stead search sends a division but no version.
        /// </summary>
        public Request SearchSteadInfoRequest(SearchSteadInfoRequest request)
        {
            return this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + $"steads")
                .AppendToQuery("prefix", request.Prefix)
                .AppendToQuery("parentFiasId", request.ParentFiasId)
                .AppendToQuery("limit", request.Limit)
                .AppendToQuery("division", request.Division)
                .Build();
        }
        /// <summary>
        /// The stead id goes into the path, followed by the version and the division.
        /// </summary>
        public Request GetSteadInfoRequest(GetSteadInfoRequest request)
        {
            var reqBuilder = this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + $"steads/" + request.FiasId.ToString());
            reqBuilder.SetVersion(request.Version);
            return reqBuilder.AppendToQuery("division", request.Division).Build();
        }

        /// <summary>
        /// A GET with the free-text address in the query. MinLevel is sent as "level", and
        /// NormalizeAbbreviations as "normalizeAbbr".
        /// </summary>
        public Request SearchFullAddressRequest(SearchFullAddressRequest request)
        {
            return this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Get, Prefix + $"addresses/search")
                .AppendToQuery("address", request.Address)
                .AppendToQuery("level", request.MinLevel)
                .AppendToQuery("limit", request.Limit)
                .AppendToQuery("actual", request.Actual)
                .AppendToQuery("onlySuggest", request.OnlySuggest)
                .AppendToQuery("division", request.Division)
                .AppendToQuery("schema", request.Schema)
                .AppendToQuery("suggestUnknownParts", request.SuggestUnknownParts)
                .AppendToQuery("searchSteads", request.SearchSteads)
                .AppendToQuery("parentFiasId", request.ParentFiasId)
                .AppendToQuery("fullAddress", request.FullAddress)
                .AppendToQuery("saveOriginalDivision", request.SaveOriginalDivision)
                .AppendToQuery("normalizeAbbr", request.NormalizeAbbreviations)
                .AppendToQueryMany("suggestUnknownLevel", request.SuggestUnknownLevel)
                .Build();
        }

        /// <summary>
        /// A POST to the same path as SearchFullAddressRequest, with the structured address in the
        /// body. It sends the same parameters except the address and normalizeAbbr.
        /// </summary>
        public Request SearchStructuralFullAddressRequest(SearchStructuralFullAddressRequest request)
        {
            return this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Post, Prefix + $"addresses/search")
                .SetBody(request.Address)
                .AppendToQuery("level", request.MinLevel)
                .AppendToQuery("limit", request.Limit)
                .AppendToQuery("actual", request.Actual)
                .AppendToQuery("onlySuggest", request.OnlySuggest)
                .AppendToQuery("division", request.Division)
                .AppendToQuery("schema", request.Schema)
                .AppendToQuery("suggestUnknownParts", request.SuggestUnknownParts)
                .AppendToQuery("searchSteads", request.SearchSteads)
                .AppendToQuery("parentFiasId", request.ParentFiasId)
                .AppendToQuery("fullAddress", request.FullAddress)
                .AppendToQuery("saveOriginalDivision", request.SaveOriginalDivision)
                .AppendToQueryMany("suggestUnknownLevel", request.SuggestUnknownLevel)
                .Build();
        }

        /// <summary>
        /// Sends the address batch in the body, with version, schema and division in the query.
        /// </summary>
        public Request SearchStructuralAddressesBatchRequest(SearchStructuralAddressesBatchRequest request)
        {
            return this.factory.CreateRequestBuilderWithoutSessionId(WebRequestMethods.Post, Prefix + $"addresses/structural/batch")
                .SetBody(request.Addresses)
                .SetVersion(request.Version)
                .AppendToQuery("schema", request.Schema)
                .AppendToQuery("division", request.Division)
                .Build();
        }
    }
}
