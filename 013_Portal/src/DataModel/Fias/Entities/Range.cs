/*
 * Start and Finish are public fields, not properties, marking a span.
 */
using Newtonsoft.Json;

namespace Portal.DataModel.Fias.Entities
{
    public class Range
    {
        [JsonProperty("start")]
        public int Start;

        [JsonProperty("finish")]
        public int Finish;
    }
}
