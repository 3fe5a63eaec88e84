/*
 * Request for changing an API key: the key is identified by ApiKeyIdentity, a required body
 * parameter, beside the obsolete string ApiKey, and RevocationDate and StorageFormat are optional
 * body fields.
 */
using System;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class PatchKeyRequest : BaseRequest
    {
        /// <summary>
        /// API-ключ, принимающий два формата: plain text, хеш.
        /// Выбор формата определяется по {@link ApiKeyStorageFormat}.
        /// </summary>
        [Obsolete("Use ApiKeyIdentity instead")]
        [RequestParameterProperties(RequestVariableLocation.Body)]
        public string ApiKey { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, required: true)]
        public KeyIdentity ApiKeyIdentity { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body)]
        public DateTime? RevocationDate { get; set; }

        /// <summary>
        /// Non-nullable enum, so when it is left unset it holds the enum's default value, never
        /// null.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body)]
        public ApiKeyStorageFormat StorageFormat { get; set; }
    }
}
