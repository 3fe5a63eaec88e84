/*
 * Changes a scope found through the scopeName path variable. The display name, description and
 * public flag are optional body parameters.
 */
using Newtonsoft.Json;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class PatchScopeRequest : BaseRequest
    {
        [JsonIgnore]
        [RequestParameterProperties(RequestVariableLocation.Path, "scopeName", true)]
        public string Name { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, false)]
        public string FriendlyName { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, false)]
        public string Description { get; set; }

        /// <summary>
        /// Nullable here, unlike in the create request, so the public flag can be left out of a
        /// patch.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body, false)]
        public bool? IsPublic { get; set; }
    }
}
