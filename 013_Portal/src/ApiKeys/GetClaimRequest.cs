/*
 * Selects one claim by Name, a required path parameter called claimName; it does not derive from
 * BaseRequest, so it has no InitiatorId.
 */
using Newtonsoft.Json;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class GetClaimRequest
    {
        /// <summary>
        /// Наименование требования из массива.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Path, "claimName", required: true)]
        [JsonProperty]
        public string Name { get; set; }
    }
}
