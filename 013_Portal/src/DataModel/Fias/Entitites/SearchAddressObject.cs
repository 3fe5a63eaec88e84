/*
 * The name and abbreviation of one address level, used as search input. Every administrative level
 * of SearchStructuralAddress uses this type.
 */
namespace Portal.DataModel.Fias.Entitites
{
    public class SearchAddressObject
    {
        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Сокращенное наименование адресного объекта
        /// </summary>
        [Newtonsoft.Json.JsonProperty("abbreviation")]
        public string Abbreviation { get; set; }
    }
}
