using System;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Revokes a key, either at RevocationDate or immediately.
    /// </summary>
    public class RevokeKeyRequest : BaseRequest
    {
        /// <summary>
        /// API-ключ, принимающий два формата: plain text, хеш.
        /// Выбор формата определяется по {@link ApiKeyStorageFormat}.
        /// </summary>
        [Obsolete("Use ApiKeyIdentity instead")]
        [RequestParameterProperties(RequestVariableLocation.Body)]
        public string ApiKey { get; set; }

        /// <summary>
        /// Required in the body. ApiKey is the obsolete string form.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body, required: true)]
        public KeyIdentity ApiKeyIdentity { get; set; }

        /// <summary>
        /// Дата и время отзыва ключа.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body)]
        public DateTime? RevocationDate { get; set; }

        /// <summary>
        /// Признак немедленного отзыва ключа.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body)]
        public bool RevokeImmediately { get; set; }
    }
}
