/*
 * Pairs a bill id with one product code in kebab-case JSON.
 */
using System;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.Invoicing
{
    public class InvoiceKbaProductCodeInfo
    {
        [JsonProperty("bill-id")]
        public Guid BillId { get; set; }

        [JsonProperty("product-code")]
        public string ProductCode { get; set; }
    }
}
