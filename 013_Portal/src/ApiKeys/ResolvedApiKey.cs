/*
 * Result of resolving an API key: the key's status plus the owning client's id, name, claims and
 * attributes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Portal.Common;

namespace Portal.ApiKeys
{
    public class ResolvedApiKey
    {
        /// <summary>
        /// Status serializes as its name.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ApiKeyStatus Status { get; set; }
        public Guid ClientId { get; set; }
        public string ClientName { get; set; }
        public HashSet<string> Claims { get; set; }
        public Dictionary<string, string> Attributes { get; set; }
    }
}
