using System;
using Newtonsoft.Json;

namespace Portal.DataModel.Fias.Entities
{
    /// <summary>
    /// Описание разрешения первого (наиболее верхнего) распознанного узла (начало сегмента)
    /// </summary>
    public class HeuristicDescription
    {
        /// <summary>
        /// Сегмент адреса, используемый для распознавания 
        /// </summary>
        [JsonProperty("suggest")]
        public string Suggest { get; set; }

        /// <summary>
        /// Найденный код ФИАС
        /// </summary>
        [JsonProperty("fiasId")]
        public Guid FiasId { get; set; }

        /// <summary>
        /// Уровень ФИАС
        /// </summary>
        [JsonProperty("level")]
        public string Level { get; set; }
    }
}
