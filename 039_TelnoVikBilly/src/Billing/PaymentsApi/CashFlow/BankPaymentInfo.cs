/*
 * Bank-side details of a cash flow transaction, mapped by Json.NET to kebab-case keys. They cover
 * the settlement accounts, payment purpose, order number, a hash, three Bik values and two dates
 * stored as tick counts.
 */
using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.CashFlow
{
    public class BankPaymentInfo
    {
        [JsonProperty("from-settlement-account")]
        public string FromSettlementAccount { get; set; }

        [JsonProperty("to-settlement-account")]
        public string ToSettlementAccount { get; set; }

        [JsonProperty("payment-purpose")]
        public string PaymentPurpose { get; set; }

        [JsonProperty("payment-order-number")]
        public string PaymentOrderNumber { get; set; }

        [JsonProperty("hash")]
        public string Hash { get; set; }

        [JsonProperty("from-contragent-bank-bik")]
        public string FromContragentBankBik { get; set; }

        [JsonProperty("to-contragent-bank-bik")]
        public string ToContragentBankBik { get; set; }

        [JsonProperty("acquiring-bank-bik")]
        public string AcquiringBankBik { get; set; }

        /// <summary>
        /// Dates are carried as long tick values rather than DateTime. This one is non-nullable and
        /// stays 0 when the key is absent.
        /// </summary>
        [JsonProperty("bank-transaction-date-ticks")]
        public long BankTransactionDateTicks { get; set; }

        /// <summary>
        /// Nullable, so a missing document date stays null instead of 0.
        /// </summary>
        [JsonProperty("document-date-ticks")]
        public long? DocumentDateTicks { get; set; }
    }
}
