/*
 * Fetches one scope by the name in the scopeName path variable, not in the JSON body.
 */
using Newtonsoft.Json;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class GetScopeRequest
    {
        [JsonIgnore]
        [RequestParameterProperties(RequestVariableLocation.Path, "scopeName", true)]
        public string Name { get; set; }
    }
}
