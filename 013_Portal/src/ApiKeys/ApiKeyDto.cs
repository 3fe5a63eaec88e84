/*
 * Holds one API key of a client: its identifier, hash, status, and the times it was issued,
 * revoked or resolved.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Portal.ApiKeys
{
    public class ApiKeyDto
    {
        public string Id { get; set; }
        public string Hash { get; set; }
        public Guid ClientId { get; set; }
        /// <summary>
        /// Serialized as the enum name, not its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ApiKeyStatus Status { get; set; }
        public DateTime IssuedAt { get; set; }
        public DateTime? RevocationDate { get; set; }
        public DateTime? ResolvedAt { get; set; }
    }
}
