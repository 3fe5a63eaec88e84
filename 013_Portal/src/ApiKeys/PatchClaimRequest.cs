/*
 * Request for changing a claim's Description: the claim is named by Name, a required path
 * parameter called claimName, Description is an optional body field, and InitiatorId comes from
 * BaseRequest.
 */
using Newtonsoft.Json;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class PatchClaimRequest : BaseRequest
    {
        /// <summary>
        /// Наименование требования из массива.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Path, "claimName", required: true)]
        [JsonProperty]
        public string Name { get; set; }

        /// <summary>
        /// Описание (назначение) требования.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body)]
        public string Description { get; set; }
    }
}
