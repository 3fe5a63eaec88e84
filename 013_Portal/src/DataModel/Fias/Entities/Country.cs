using Newtonsoft.Json;

namespace Portal.DataModel.Fias.Entities
{
    public class Country
    {
        /// <summary>
        /// Краткое наименование
        /// </summary>
        [JsonProperty("shortName")]
        public string ShortName { get; set; }

        /// <summary>
        /// Полное наименование
        /// </summary>
        [JsonProperty("fullName")]
        public string FullName { get; set; }

        /// <summary>
        /// Код
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }
    }
}
