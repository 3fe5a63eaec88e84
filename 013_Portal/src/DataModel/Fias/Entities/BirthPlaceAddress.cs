using l;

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
        [Json.cr("country")]
        public AddressElement Country { get; set; }

        /// <summary>
        /// Субъект РФ
        /// </summary>
        [Json.cr("region")]
        public AddressElement Region { get; set; }

        /// <summary>
        /// Район
        /// </summary>
        [Json.cr("district")]
        public AddressElement District { get; set; }

        /// <summary>
        /// Городское/сельское поселение
        /// </summary>
        [Json.cr("urbanSettlement")]
        public AddressElement UrbanSettlement { get; set; }

        /// <summary>
        /// Город
        /// </summary>
        [Json.cr("city")]
        public AddressElement City { get; set; }

        /// <summary>
        /// Населенный пункт
        /// </summary>
        [Json.cr("settlement")]
        public AddressElement Settlement { get; set; }
    }
}
