/*
 * Counterparty in cash flow JSON: Inn and Kpp strings, an optional type and an optional legal
 * entity id.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TelnoVik.Billy.Billing.PaymentsApi.CashFlow
{
    public class Contragent
    {
        [JsonProperty("inn")]
        public string Inn { get; set; }

        [JsonProperty("kpp")]
        public string Kpp { get; set; }

        /// <summary>
        /// Nullable and written by enum name; a null value stays null.
        /// </summary>
        [JsonProperty("contragent-type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ContragentType? ContragentType { get; set; }

        [JsonProperty("legal-entity-id")]
        public Guid? LegalEntityId { get; set; }
    }
}
