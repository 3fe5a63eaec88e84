using System;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Create-key request. ApiKey is still sent in the body, but only StorageFormat chooses the key
    /// format.
    /// </summary>
    public class CreateKeyRequest
    {
        /// <summary>
        /// Затихшее поле не используется в методе.
        /// Клиент указывает в методе только формат ключа.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body)]
        public string ApiKey { get; set; }

        /// <summary>
        /// Формат ключа API.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body)]
        public ApiKeyStorageFormat StorageFormat { get; set; }

        /// <summary>
        /// Дата и время преднезначенные для экстренного отзыва. Старше текущего значения.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body)]
        public DateTime? RevocationDate { get; set; }
    }
}
