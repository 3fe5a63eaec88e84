using System;
using Newtonsoft.Json;

namespace Portal.DataModel.Fias.Entities
{
    /// <summary>
    /// OKSM - классификатор стран мира
    /// Признак разрешенности узла. VALUE true если узел разрешен, false если узел не разрешен
    /// </summary>
    public class BirthPlaceDescription
    {
        [JsonProperty("allResolved")]
        public bool AllResolved { get; set; }

        [JsonProperty("oksmCode")]
        public string OksmCode { get; set; }

        [JsonProperty("fiasSuggest")]
        public string FiasSuggest { get; set; }

        [JsonProperty("fiasId")]
        public Guid? FiasId { get; set; }

        [JsonProperty("fiasLevel")]
        public string FiasLevel { get; set; }
    }
}
