using l;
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
        [Json.cr("address")]
        public StructuredAddress Address { get; set; }

        [Json.cr("description")]
        public HeuristicDescription HeuristicDescription { get; set; }
        
        /// <summary>
        /// Описание узлов, используемых для распознавания
        /// </summary> 
        [Json.cr("nodeDescriptions")]
        public NodeDescription[] NodeDescriptions { get; set; }
    }
}
