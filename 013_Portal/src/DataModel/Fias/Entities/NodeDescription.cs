/*
 * Holds one recognised node's FIAS level, kept as a string, and its integer position in the node
 * list.
 */
using Newtonsoft.Json;

namespace Portal.DataModel.Fias.Entities
{
    /// <summary>
    /// Описание уровня найденного узла
    /// </summary>
    public class NodeDescription
    {
        [JsonProperty("level")]
        public string Level { get; set; }

        [JsonProperty("nodeIndex")]
        public int NodeIndex { get; set; }
    }
}
