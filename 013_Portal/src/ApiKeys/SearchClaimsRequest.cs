/*
 * Claim search filter whose only field, the Names array, is marked as a query parameter called
 * name.
 */
using Newtonsoft.Json;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class SearchClaimsRequest
    {
        /// <summary>
        /// Фильтр по наименованиям требований.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Query, "name")]
        [JsonProperty]
        public string[] Names{ get; set; }
    }
}
