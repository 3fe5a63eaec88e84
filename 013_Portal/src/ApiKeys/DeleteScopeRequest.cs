/*
 * Names the scope to delete through the scopeName path variable; the name stays out of the JSON
 * body.
 */
using Newtonsoft.Json;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class DeleteScopeRequest : BaseRequest
    {
        [JsonIgnore] 
        [RequestParameterProperties(RequestVariableLocation.Path, "scopeName", true)]
        public string Name { get; set; }
    }
}
