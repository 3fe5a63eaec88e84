using Newtonsoft.Json;
using Portal.DataModel.Fias.Entitites;

namespace Portal.DataModel.Fias.Entities
{
    public class Candidate
    {
        [JsonProperty("Address")]
        public StructuredAddress Address { get; set; }

        /// <summary>
        /// Список описаний узлов: узел - понятие из таблицы (адрес=Таблица[Список Узлов])
        /// </summary>
        [JsonProperty("Description")]
        public Segment[] Description { get; set; }

        /// <summary>
        ///  Значение правдоподобия должно находиться в интервале от 0 (неправдоподобный) до 1 (в точности правдоподобный). 
        /// </summary>
        [JsonProperty("Likelihood")]
        public double Likelihood { get; set; }
    }
}
