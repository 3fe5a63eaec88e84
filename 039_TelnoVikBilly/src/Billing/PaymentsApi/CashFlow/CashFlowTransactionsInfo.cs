/*
 * List of short transaction entries that starts empty, so it stays non-null when the key is
 * absent.
 */
using System;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.CashFlow
{
    public class CashFlowTransactionsInfo
    {
        [JsonProperty("transactions")]
        public CashFlowTransactionModel[] Transactions { get; set; } = Array.Empty<CashFlowTransactionModel>();
    }
}
