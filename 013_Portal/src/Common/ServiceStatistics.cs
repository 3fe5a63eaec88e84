/*
 * Snapshot of service health: start date and uptime as text, uptime in seconds, and thread pool
 * state. Explicit property names keep PascalCase even under the CamelCase resolver, and all four
 * are required.
 */
using Kontur.ThreadManagment;
using Newtonsoft.Json;

namespace Portal.Common
{
    public class ServiceStatistics
    {
        [JsonProperty(Required = Required.Always, PropertyName = "StartDate")]
        public string StartDate { get; set; }

        [JsonProperty(Required = Required.Always, PropertyName = "Uptime")]
        public string Uptime { get; set; }

        [JsonProperty(Required = Required.Always, PropertyName = "UptimeSeconds")]
        public string UptimeSeconds { get; set; }

        [JsonProperty(Required = Required.Always, PropertyName = "ThreadPool")]
        public ThreadPoolState ThreadPool { get; set; }
    }
}
