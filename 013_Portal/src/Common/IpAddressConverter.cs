using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Portal.Common
{
    /// <summary>
    /// Json.NET converter that writes IPAddress values, arrays and lists as address strings and
    /// parses them back. WriteJson and ReadJson switch on the same three types that CanConvert
    /// accepts, and both throw ArgumentException for anything else. Each address is converted on
    /// its own through SerializeAddress or DeserializeAddress.
    /// </summary>
    public class IpAddressConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            switch (value)
            {
                case IPAddress address:
                    SerializeAddress(address).WriteTo(writer);
                    return;
                case IPAddress[] addresses:
                    SerializeAddresses(addresses).WriteTo(writer);
                    return;
                // This pattern also matches types derived from List<IPAddress>, though CanConvert
                // accepts only the exact types.
                case List<IPAddress> addresses:
                    SerializeAddresses(addresses).WriteTo(writer);
                    return;
                default:
                    throw new ArgumentException("Value is not serializable address", nameof(value));
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            if (objectType == typeof(IPAddress))
                return DeserializeAddress(JToken.Load(reader));
            if (objectType == typeof(IPAddress[]))
                return JToken.Load(reader).Select(DeserializeAddress).ToArray();
            if (objectType == typeof(List<IPAddress>))
                return JToken.Load(reader).Select(DeserializeAddress).ToList();

            throw new ArgumentException("Type is not deserializable", nameof(objectType));
        }

        public override bool CanConvert(Type objectType)
        {
            // Matches exact types only; subclasses are not claimed.
            return objectType == typeof(IPAddress) ||
                   objectType == typeof(IPAddress[]) ||
                   objectType == typeof(List<IPAddress>);
        }

        private static JToken SerializeAddress(IPAddress ipAddress)
        {
            return JToken.FromObject(ipAddress.ToString());
        }

        private static JToken SerializeAddresses(IEnumerable<IPAddress> ipAddresses)
        {
            var addresses = ipAddresses.Select(i => i.ToString()).ToArray();
            return JToken.FromObject(addresses);
        }

        private static IPAddress DeserializeAddress(JToken token)
        {
            // Parses the token's text; text that IPAddress.TryParse rejects throws
            // FormatException, which aborts the whole read, arrays and lists included.
            if (!IPAddress.TryParse(token.ToString(), out var ipAddress))
                throw new FormatException("Deserialized address is invalid");

            return ipAddress;
        }
    }
}
