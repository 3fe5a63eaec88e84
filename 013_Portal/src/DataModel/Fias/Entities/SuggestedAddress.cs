/*
 * A StructuredAddress with an attached Suggest under the suggest key.
 */
using Newtonsoft.Json;

namespace Portal.DataModel.Fias.Entities
{
    public class SuggestedAddress : Entitites.StructuredAddress
    {
        [JsonProperty("suggest")]
        public Suggest Suggest { get; set; }
    }
}
