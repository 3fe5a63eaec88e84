using Newtonsoft.Json;
using AddressObjectLevel = Portal.DataModel.Fias.Entitites.AddressObjectLevel;

namespace Portal.Addresses
{
    /// <summary>
    /// Verification outcome. The KLADR mismatch property is serialized under the JSON name
    /// "InvalidItem".
    /// </summary>
    public class VerificationResult
    {
        /// <summary>
        /// Является ли адрес записью кладра, указывающая на элемент типа "Улица" или выше?
        /// </summary>
        [JsonProperty("IsKladrAddress")]
        public bool IsKladrAddress { get; set; }

        /// <summary>
        /// Является ли адрес записью фиас, указывающая на элемент типа "Улица" или выше?
        /// </summary>
        [JsonProperty("IsFiasAddress")]
        public bool IsFiasAddress { get; set; }

        /// <summary>
        /// Тип первого не совпавшего элемента в адресе по ФИАС
        /// </summary>
        [JsonProperty("FiasInvalidItem")]
        public AddressObjectLevel FiasInvalidItem { get; set; }

        /// <summary>
        /// Тип первого не совпавшего элемента в адресе по КЛАДР
        /// </summary>
        [JsonProperty("InvalidItem")]
        public AddressObjectLevel KladrInvalidItem { get; set; }

        /// <summary>
        /// Нормализованный адрес
        /// </summary>
        [JsonProperty("Address")]
        public Address Address { get; set; }
    }
}
