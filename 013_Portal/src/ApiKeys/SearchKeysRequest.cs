using Newtonsoft.Json;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Key search filters, all sent as query parameters. Each array element repeats its query name.
    /// </summary>
    public class SearchKeysRequest
    {
        /// <summary>
        /// Список требований, которые должен удовлетворять клиент <see cref="ApiKeyEntity.Claims"/>
        /// </summary>
        [JsonProperty]
        [RequestParameterProperties(RequestVariableLocation.Query, "package")]
        public string[] Packages { get; set; }

        /// <summary>
        /// Наименование сервиса <see cref="ApiKeyEntity.ServiceName"/>
        /// </summary>
        [JsonProperty]
        [RequestParameterProperties(RequestVariableLocation.Query, "name")]
        public string Name { get; set; }

        /// <summary>
        /// Статус ключа
        /// </summary>
        [JsonProperty]
        [RequestParameterProperties(RequestVariableLocation.Query, "status")]
        public ApiKeyStatus[] Statuses { get; set; }
    }
}
