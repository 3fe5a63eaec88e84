/*
 * Carries only a land plot number, as the plot part of a structured search address.
 */
using Portal.DataModel.Fias.Entities;

namespace Portal.DataModel.Fias.Entitites
{
    public class SearchStead
    {
        /// <summary>
        /// Номер земельно участка 
        /// </summary>
        [Newtonsoft.Json.JsonProperty("number")]
        public string Number { get; set; }
    }
}
