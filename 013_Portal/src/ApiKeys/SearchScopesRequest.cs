/*
 * Searches scopes by a list of names, passed as the optional name query parameter.
 */
using Newtonsoft.Json;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class SearchScopesRequest
    {
        [JsonIgnore]
        [RequestParameterProperties(RequestVariableLocation.Query, "name", false)]
        public string[] Names { get; set; }
    }
}
