/*
 * Pairs a key value with its KeyIdentityType, which is serialized through
 * KeyIdentityTypeJsonConverter; outside assemblies must use the Plain and Hash factories because
 * the constructors are internal.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Portal.ApiKeys
{
    public class KeyIdentity
    {
        [JsonConverter(typeof(KeyIdentityTypeJsonConverter))]
        public KeyIdentityType Type { get; set; }
        public string Value { get; set; }

        public static KeyIdentity Plain(string apiKey) => new KeyIdentity(KeyIdentityType.Plain, apiKey);

        public static KeyIdentity Hash(string hash) => new KeyIdentity(KeyIdentityType.Hash, hash);

        internal KeyIdentity(KeyIdentityType type, string value)
        {
            Type = type;
            Value = value;
        }
        /// <summary>
        /// Leaves Type at its enum default and Value null.
        /// </summary>
        internal KeyIdentity() { }
    }
}
