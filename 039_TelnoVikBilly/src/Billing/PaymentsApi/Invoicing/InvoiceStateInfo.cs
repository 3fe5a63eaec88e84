/*
 * Paid state of an invoice, with a text description.
 */
using System;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.Invoicing
{
    public class InvoiceStateInfo
    {
        [JsonProperty("invoice-id")]
        public Guid InvoiceId { get; set; }

        /// <summary>
        /// There is no converter attribute, so Json.NET writes the state as a number by default.
        /// </summary>
        [JsonProperty("state")]
        public InvoicePaidState State { get; set; }

        [JsonProperty("state-description")]
        public string StateDescription { get; set; }
    }
}
