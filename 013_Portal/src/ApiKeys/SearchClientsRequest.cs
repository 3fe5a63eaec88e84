/*
 * Builds a client search from query-string parameters: lists of packages, names, claims, ids and
 * API scopes, archived and OIDC flags, and an attribute filter. Each of these is marked optional
 * and excluded from JSON, so paging is all the body could carry.
 */
using System;
using Portal.DataModel.RequestBuilding;
using Kontur.Rest.Filter;
using Newtonsoft.Json;

namespace Portal.ApiKeys
{
    public class SearchClientsRequest
    {
        [JsonIgnore]
        [RequestParameterProperties(RequestVariableLocation.Query, "package", false)]
        public string[] Packages { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Query, "name", false)]
        [JsonIgnore]
        public string Name { get; set; }

        [JsonIgnore]
        [RequestParameterProperties(RequestVariableLocation.Query, "claim", false)]
        public string[] Claims { get; set; }

        [JsonIgnore]
        [RequestParameterProperties(RequestVariableLocation.Query, "id", false)]
        public Guid[] Ids { get; set; }

        [JsonIgnore]
        [RequestParameterProperties(RequestVariableLocation.Query, "apiScope", false)]
        public string[] ApiScopes { get; set; }

        /// <summary>
        /// Plain bools, so the archived and OIDC flags both default to false when unset.
        /// </summary>
        [JsonIgnore]
        [RequestParameterProperties(RequestVariableLocation.Query, "archived", false)]
        public bool Archived { get; set; }

        [JsonIgnore]
        [RequestParameterProperties(RequestVariableLocation.Query, "oidc", false)]
        public bool Oidc { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Query, "attributesFilter", false)]
        [JsonIgnore]
        public IFilter AttributesFilter { get; set; }

        /// <summary>
        /// Skip and Take carry no parameter attribute, and they are not excluded from JSON.
        /// </summary>
        public int? Skip { get; set; }
        public int? Take { get; set; }
    }
}
