using System;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Issues a new key for ClientId on behalf of InitiatorId.
    /// </summary>
    public class IssueKeyRequest : BaseRequest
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
        /// Идентификатор компонента ВС, для которого генерируется ключ.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body, required: true)]
        public Guid ClientId { get; set; }

        /// <summary>
        /// Дата и время окончания действия предыдущего ключа
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body)]
        public DateTime? LastKeyRevocationDate { get; set; }

        /// <summary>
        /// Separate from LastKeyRevocationDate, which applies to the previous key.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body)]
        public DateTime? RevocationDate { get; set; }
    }
}
