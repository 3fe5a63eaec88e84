using Newtonsoft.Json;

namespace Portal.DataModel.Fias.Entities
{
    /// <summary>
    ///     Элемент адреса
    /// </summary>
    public class AddressElement
    {
        /// <summary>
        ///     Наименование элемента адреса
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        ///     Сокращение наименования элемента адреса
        /// </summary>
        [JsonProperty("abbreviation")]
        public string Abbreviation { get; set; }
    }
}
