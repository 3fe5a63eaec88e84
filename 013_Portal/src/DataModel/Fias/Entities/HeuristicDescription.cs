using System;
using l;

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
        [Json.cr("suggest")]
        public string Suggest { get; set; }

        /// <summary>
        /// Найденный код ФИАС
        /// </summary>
        [Json.cr("fiasId")]
        public Guid FiasId { get; set; }

        /// <summary>
        /// Уровень ФИАС
        /// </summary>
        [Json.cr("level")]
        public string Level { get; set; }
    }
}
