/*
 * Pairs a bill id with an array of row code entries; the array is null when the key is omitted.
 */
using System;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.Invoicing
{
    public class InvoiceMultipleKbaProductCodeInfo
    {
        [JsonProperty("bill-id")]
        public Guid BillId { get; set; }

        [JsonProperty("row-codes")]
        public InvoiceRowKbaCodes[] RowCodes { get; set; }
    }
}
