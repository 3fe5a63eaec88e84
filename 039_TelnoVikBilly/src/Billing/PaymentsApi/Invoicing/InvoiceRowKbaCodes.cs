/*
 * Holds one product code for an invoice row.
 */
using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.Invoicing
{
    public class InvoiceRowKbaCodes
    {
        [JsonProperty("product-code")]
        public string ProductCode { get; set; }
    }
}
