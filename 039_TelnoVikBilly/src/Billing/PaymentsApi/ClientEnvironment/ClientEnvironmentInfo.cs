/*
 * Client device and browser types, written as enum names under kebab-case JSON keys.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TelnoVik.Billy.Billing.PaymentsApi.ClientEnvironment
{
    public class ClientEnvironmentInfo
    {
        /// <summary>
        /// Both are non-nullable, so an unset value is still written.
        /// </summary>
        [JsonProperty("device-type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public DeviceType DeviceType { get; set; }

        [JsonProperty("browser-type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public BrowserType BrowserType { get; set; }
    }
}
