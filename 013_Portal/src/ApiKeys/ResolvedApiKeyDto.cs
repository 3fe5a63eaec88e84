/*
 * Resolution result that carries the API key it belongs to, alongside status and the client's id,
 * name, claims and attributes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Portal.Common;

namespace Portal.ApiKeys
{
    public class ResolvedApiKeyDto
    {
        public Guid ApiKey { get; set; }
        /// <summary>
        /// Written as the enum name.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ApiKeyStatus Status { get; set; }
        public Guid ClientId { get; set; }
        public string ClientName { get; set; }
        public HashSet<string> Claims { get; set; }
        public Dictionary<string, string> Attributes { get; set; }
    }
}
