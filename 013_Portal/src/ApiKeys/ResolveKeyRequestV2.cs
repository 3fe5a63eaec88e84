using Newtonsoft.Json;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    /// <summary>
    /// String-key variant of ResolveKeyRequest, which accepts plain text or a hash.
    /// </summary>
    public class ResolveKeyRequestV2
    {
        /// <summary>
        /// The parameterless constructor leaves ApiKey null, although ApiKey is marked required.
        /// </summary>
        public ResolveKeyRequestV2()
        {
        }
        /// <summary>
        /// Claims and Attributes stay null unless they are assigned.
        /// </summary>
        public ResolveKeyRequestV2(string apiKey)
        {
            ApiKey = apiKey;
        }

        /// <summary>
        /// API-ключ, принимающий два формата: plain text, хеш.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body, required: true)]
        public string ApiKey { get; set; }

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
