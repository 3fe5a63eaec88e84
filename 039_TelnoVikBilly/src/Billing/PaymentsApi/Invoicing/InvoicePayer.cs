/*
 * Invoice payer: email, Inn, Kpp, name and payer type.
 */
using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.Invoicing
{
    public class InvoicePayer
    {
        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("inn")]
        public string Inn { get; set; }

        [JsonProperty("kpp")]
        public string Kpp { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Unlike most enums in this folder, this one has no StringEnumConverter, so Json.NET
        /// writes it as a number by default.
        /// </summary>
        [JsonProperty("payer-type")]
        public PayerType PayerType { get; set; }
    }
}
