using System;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Key lookup. ApiKeyIdentity is required, and ApiKey is the obsolete plain string.
    /// </summary>
    public class GetKeyRequest
    {
        /// <summary>
        /// API-ключ, принимающий два формата: plain text, хеш.
        /// Выбор формата определяется по {@link ApiKeyStorageFormat}.
        /// </summary>
        [Obsolete("Use ApiKeyIdentity instead")]
        [RequestParameterProperties(RequestVariableLocation.Body)]
        public string ApiKey { get; set; }

        /// <summary>
        /// Marked required, so the request builder expects it in the body.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body, required: true)]
        public KeyIdentity ApiKeyIdentity { get; set; }
    }
}
