/*
 * Request for resolving an API key given as a Guid in the body, with optional claim and attribute
 * arrays marked as query parameters named claim and attribute.
 */
using System;
using Newtonsoft.Json;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class ResolveKeyRequest
    {
        /// <summary>
        /// Leaves ApiKey as Guid.Empty and both arrays null.
        /// </summary>
        public ResolveKeyRequest()
        {
        }

        /// <summary>
        /// Sets only ApiKey; Claims and Attributes stay null until they are assigned.
        /// </summary>
        public ResolveKeyRequest(Guid apiKey)
        {
            ApiKey = apiKey;
        }

        /// <summary>
        /// API-ключ в формате GUID.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body, required: true)]
        public Guid ApiKey { get; set; }

        /// <summary>
        /// Набор проверяемых требований.
        /// </summary>
        [JsonProperty]
        [RequestParameterProperties(RequestVariableLocation.Query, "claim")]
        public string[] Claims { get; set; }

        /// <summary>
        /// Набор проверяемых атрибутов.
        /// </summary>
        [JsonProperty]
        [RequestParameterProperties(RequestVariableLocation.Query, "attribute")]
        public string[] Attributes { get; set; }
    }
}
