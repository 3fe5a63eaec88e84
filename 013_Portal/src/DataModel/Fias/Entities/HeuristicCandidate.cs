using Newtonsoft.Json;
using Portal.DataModel.Fias.Entitites;

namespace Portal.DataModel.Fias.Entities
{
    /// <summary>
    /// Найденный в результате эвристического поиска адрес
    /// </summary>
    public class HeuristicCandidate
    {
        /// <summary>
        /// Адрес в структурированном формате
        /// </summary>
        [JsonProperty("address")]
        public StructuredAddress Address { get; set; }

        [JsonProperty("description")]
        public HeuristicDescription HeuristicDescription { get; set; }
        
        /// <summary>
        /// Описание узлов, используемых для распознавания
        /// </summary> 
        [JsonProperty("nodeDescriptions")]
        public NodeDescription[] NodeDescriptions { get; set; }
    }
}
