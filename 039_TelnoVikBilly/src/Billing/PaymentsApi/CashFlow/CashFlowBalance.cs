/*
 * Per-bill paid amount and bill amount in cash flow JSON; no difference or balance is stored.
 */
using System;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.CashFlow
{
    public class CashFlowBalance
    {
        [JsonProperty("bill-id")]
        public Guid BillId { get; set; }

        [JsonProperty("paid-amount")]
        public decimal PaidAmount { get; set; }

        [JsonProperty("bill-amount")]
        public decimal BillAmount { get; set; }
    }
}
