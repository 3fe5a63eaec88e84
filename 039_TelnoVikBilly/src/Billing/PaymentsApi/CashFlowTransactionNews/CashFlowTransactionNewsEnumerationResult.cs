/*
 * One page of the transaction news feed, with a next-timestamp cursor and a has-more flag.
 */
using System;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.CashFlowTransactionNews
{
    public class CashFlowTransactionNewsEnumerationResult
    {
        /// <summary>
        /// Starts as an empty array, so it is non-null when the key is missing.
        /// </summary>
        [JsonProperty("transaction-events")]
        public CashFlowTransactionEvent[] TransactionEvents { get; set; } = Array.Empty<CashFlowTransactionEvent>();

        [JsonProperty("next-timestamp")]
        public long NextTimestamp { get; set; }

        [JsonProperty("has-more")]
        public bool HasMore { get; set; }
    }
}
