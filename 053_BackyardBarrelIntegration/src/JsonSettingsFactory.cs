/*
 * Holds the shared Json.NET settings used to read the metadata values, with camelCase names,
 * omitted nulls and defaults, UTC dates and enums written as strings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Backyard.Barrel.Integration
{
    public static class JsonSettingsFactory
    {
        /// <summary>
        /// A single instance built once, so any change made to it reaches every caller. Because
        /// default values are ignored, zeros, false and first enum members are not written, and
        /// they come back as defaults on reading.
        /// </summary>
        public static JsonSerializerSettings Default { get; } = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            DefaultValueHandling = DefaultValueHandling.Ignore,
            NullValueHandling = NullValueHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            TypeNameHandling = TypeNameHandling.None,
            DateFormatString = "yyyy-MM-ddTHH:mm:ss.fffK",
            DateTimeZoneHandling = DateTimeZoneHandling.Utc,
            Converters = new JsonConverter[]
            {
                new StringEnumConverter
                {
                    // Enum names are camelCased, so TranscodingStatus.Complete is written as
                    // "complete".
                    NamingStrategy = new CamelCaseNamingStrategy()
                }
            }
        };
    }
}
