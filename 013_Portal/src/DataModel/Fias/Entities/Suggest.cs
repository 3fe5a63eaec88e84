/*
 * One suggestion read from JSON: value and label text, an id, three address object levels, a match
 * result, ranges and timezone data.
 */
using System;
using Newtonsoft.Json;
using Portal.DataModel.Fias.Entitites;

namespace Portal.DataModel.Fias.Entities
{
    public class Suggest
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("fiasId")]
        public Guid FiasId { get; set; }

        [JsonProperty("level")]
        public AddressObjectLevel Level { get; set; }

        [JsonProperty("actualLevel")]
        public AddressObjectLevel ActualLevel { get; set; }

        [JsonProperty("fiasLevel")]
        public AddressObjectLevel FiasLevel { get; set; }

        [JsonProperty("matchResult")]
        public MatchResult MatchResult { get; set; }

        [JsonProperty("ranges")]
        public Range[] Ranges { get; set; }

        /// <summary>
        /// The JSON key timezone maps to a property named TimezoneInfo, which holds the Moscow, UTC
        /// and IANA zone lists.
        /// </summary>
        [JsonProperty("timezone")]
        public TimezoneInfo TimezoneInfo { get; set; }
    }
}
