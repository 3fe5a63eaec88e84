/*
 * Identifies an invoice by id and number and gives the URL of its payment page, in kebab-case
 * JSON.
 */
using System;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.Invoicing
{
    public class InvoiceInfo
    {
        [JsonProperty("invoice-id")]
        public Guid InvoiceId { get; set; }

        [JsonProperty("payment-page-url")]
        public string PaymentPageUrl { get; set; }

        [JsonProperty("invoice-number")]
        public string InvoiceNumber { get; set; }
    }
}
