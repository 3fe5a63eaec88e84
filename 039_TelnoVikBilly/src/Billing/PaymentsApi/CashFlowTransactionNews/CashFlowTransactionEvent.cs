/*
 * One entry of the transaction news feed: id, deletion flag, timestamp and event details.
 */
using System;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.CashFlowTransactionNews
{
    public class CashFlowTransactionEvent
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        /// <summary>
        /// IsDeleted and TransactionEventInfo are independent; nothing here ties one to the other.
        /// </summary>
        [JsonProperty("is-deleted")]
        public bool IsDeleted { get; set; }

        [JsonProperty("timestamp")]
        public long Timestamp { get; set; }

        [JsonProperty("transaction-event-info")]
        public CashFlowTransactionEventInfo TransactionEventInfo { get; set; }
    }
}
