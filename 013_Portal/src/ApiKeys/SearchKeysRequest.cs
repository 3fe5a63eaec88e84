using l.Json;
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
        [JsonArgument]
        [RequestParameterProperties(RequestVariableLocation.Query, "package")]
        public string[] Packages { get; set; }

        /// <summary>
        /// Наименование сервиса <see cref="ApiKeyEntity.ServiceName"/>
        /// </summary>
        [JsonArgument]
        [RequestParameterProperties(RequestVariableLocation.Query, "name")]
        public string Name { get; set; }

        /// <summary>
        /// Статус ключа
        /// </summary>
        [JsonArgument]
        [RequestParameterProperties(RequestVariableLocation.Query, "status")]
        public ApiKeyStatus[] Statuses { get; set; }
    }
}
