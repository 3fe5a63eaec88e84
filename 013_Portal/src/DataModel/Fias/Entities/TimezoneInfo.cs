/*
 * Three string lists of timezones, read from the snake-case keys tz_moscow, tz_utc and tz_iana.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Portal.DataModel.Fias.Entities
{
    public class TimezoneInfo
    {
        [JsonProperty("tz_moscow")]
        public List<string> TimezoneMoscow { get; set; }

        [JsonProperty("tz_utc")]
        public List<string> TimezoneUtc { get; set; }

        [JsonProperty("tz_iana")]
        public List<string> TimezoneIana { get; set; }
    }
}
