/*
 * Full cash flow transaction in kebab-case JSON. It holds an id and amount, an operation date and
 * other dates as UTC tick counts, and a type and optional source written as enum names. It also
 * carries document references, a comment, and optional nested online payment, contragent, bill and
 * bank payment parts on the from and to sides.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TelnoVik.Billy.Billing.PaymentsApi.CashFlow
{
    public class CashFlowTransaction
    {
        /// <summary>
        /// Only id, amount, operation date and transaction type carry Required; every other member
        /// is optional.
        /// </summary>
        [JsonProperty("id")]
        [Required]
        public Guid Id { get; set; }

        [JsonProperty("amount")]
        [Required]
        public decimal Amount { get; set; }

        [JsonProperty("operation-date-utc-ticks")]
        [Required]
        public long OperationDateUtcTicks { get; set; }

        /// <summary>
        /// The later dates are nullable tick counts, so an unset date stays null rather than 0.
        /// </summary>
        [JsonProperty("end-processing-date-utc-ticks")]
        public long? EndProcessingDateUtcTicks { get; set; }

        [JsonProperty("bookkeeping-date-utc-ticks")]
        public long? BookkeepingDateUtcTicks { get; set; }

        [JsonProperty("document-date-utc-ticks")]
        public long? DocumentDateUtcTicks { get; set; }

        [JsonProperty("payment-document-id")]
        public string PaymentDocumentId { get; set; }

        [JsonProperty("transaction-type")]
        [JsonConverter(typeof(StringEnumConverter))]
        [Required]
        public TransactionType TransactionType { get; set; }

        /// <summary>
        /// Unlike TransactionType, this is nullable, so a transaction may come without a source.
        /// </summary>
        [JsonProperty("transaction-source")]
        [JsonConverter(typeof(StringEnumConverter))]
        public TransactionSource? TransactionSource { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("document-number")]
        public string DocumentNumber { get; set; }

        /// <summary>
        /// The nested parts are plain references, and any of them is null when the JSON omits it.
        /// </summary>
        [JsonProperty("online-payment-info")]
        public OnlinePaymentInfo OnlinePaymentInfo { get; set; }

        [JsonProperty("from-contragent")]
        public Contragent FromContragent { get; set; }

        [JsonProperty("to-contragent")]
        public Contragent ToContragent { get; set; }

        [JsonProperty("from-bill")]
        public Bill FromBill { get; set; }

        [JsonProperty("to-bill")]
        public Bill ToBill { get; set; }

        [JsonProperty("bank-payment-info")]
        public BankPaymentInfo BankPaymentInfo { get; set; }
    }
}
