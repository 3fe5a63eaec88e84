/*
 * Maps a stead record from camel-case JSON: its own and parent ids, number, live status, postal
 * and registry codes, cadastral number, a removal date and a correctness flag.
 */
using Newtonsoft.Json;
using Portal.DataModel.Fias.Entitites;
using System;

namespace Portal.DataModel.Fias.Entities
{
    public class SteadInfo
    {
        [JsonProperty("fiasId")]
        public Guid FiasId { get; set; }

        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("parentFiasId")]
        public Guid ParentFiasId { get; set; }

        [JsonProperty("number")]
        public string Number { get; set; }

        [JsonProperty("liveStatus")]
        public LiveStatus LiveStatus { get; set; }

        [JsonProperty("postalCode")]
        public string PostalCode { get; set; }

        [JsonProperty("okato")]
        public string Okato { get; set; }

        [JsonProperty("oktmo")]
        public string Oktmo { get; set; }

        [JsonProperty("ifnsfl")]
        public string Ifnsfl { get; set; }

        [JsonProperty("ifnsul")]
        public string Ifnsul { get; set; }

        [JsonProperty("cadastralNumber")]
        public string CadastralNumber { get; set; }

        /// <summary>
        /// A null or missing removeReestrDate leaves RemoveReestrDate null.
        /// </summary>
        [JsonProperty("removeReestrDate")]
        public DateTime? RemoveReestrDate { get; set; }

        [JsonProperty("oktmoBudget")]
        public string OktmoBudget { get; set; }

        /// <summary>
        /// Nullable, so an absent isCorrect reads as null instead of false.
        /// </summary>
        [JsonProperty("isCorrect")]
        public bool? IsCorrect { get; set; }
    }
}
