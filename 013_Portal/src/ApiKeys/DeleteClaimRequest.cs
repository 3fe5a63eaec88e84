/*
 * Carries only Name, marked as a required path parameter called claimName, so the claim is named
 * in the path rather than the body.
 */
using Newtonsoft.Json;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class DeleteClaimRequest
    {
        /// <summary>
        /// Наименование требования из массива.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Path, "claimName", required: true)]
        [JsonProperty]
        public string Name { get; set; }
    }
}
