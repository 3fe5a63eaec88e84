/*
 * Details of a transaction news event: amount, operation date, optional bookkeeping date, payment
 * document id, event type and source, and optional from and to bill ids.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TelnoVik.Billy.Billing.PaymentsApi.CashFlowTransactionNews
{
    public class CashFlowTransactionEventInfo
    {
        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        /// <summary>
        /// Dates here are DateTime values, unlike the tick counts in CashFlowTransaction, and the
        /// bookkeeping date is nullable.
        /// </summary>
        [JsonProperty("operation-date")]
        public DateTime OperationDate { get; set; }

        [JsonProperty("bookkeeping-date")]
        public DateTime? BookkeepingDate { get; set; }

        [JsonProperty("payment-document-id")]
        public string PaymentDocumentId { get; set; }

        /// <summary>
        /// Type and Source are non-nullable and written by enum name, so both are always present in
        /// the JSON.
        /// </summary>
        [JsonProperty("type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public TransactionEventType Type { get; set; }

        [JsonProperty("source")]
        [JsonConverter(typeof(StringEnumConverter))]
        public TransactionEventSource Source { get; set; }

        [JsonProperty("from-bill-id")]
        public Guid? FromBillId { get; set; }

        [JsonProperty("to-bill-id")]
        public Guid? ToBillId { get; set; }
    }
}
