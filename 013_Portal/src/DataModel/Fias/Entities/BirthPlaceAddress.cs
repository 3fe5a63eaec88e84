using Newtonsoft.Json;

namespace Portal.DataModel.Fias.Entities
{
    /// <summary>
    /// Распознанный адрес места рождения в структурированном виде
    /// </summary>
    public class BirthPlaceAddress
    {
        /// <summary>
        /// Страна
        /// </summary>
        [JsonProperty("country")]
        public AddressElement Country { get; set; }

        /// <summary>
        /// Субъект РФ
        /// </summary>
        [JsonProperty("region")]
        public AddressElement Region { get; set; }

        /// <summary>
        /// Район
        /// </summary>
        [JsonProperty("district")]
        public AddressElement District { get; set; }

        /// <summary>
        /// Городское/сельское поселение
        /// </summary>
        [JsonProperty("urbanSettlement")]
        public AddressElement UrbanSettlement { get; set; }

        /// <summary>
        /// Город
        /// </summary>
        [JsonProperty("city")]
        public AddressElement City { get; set; }

        /// <summary>
        /// Населенный пункт
        /// </summary>
        [JsonProperty("settlement")]
        public AddressElement Settlement { get; set; }
    }
}
