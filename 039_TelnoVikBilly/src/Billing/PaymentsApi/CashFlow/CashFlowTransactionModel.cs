/*
 * Short cash flow transaction entry: type, amount and date.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TelnoVik.Billy.Billing.PaymentsApi.CashFlow
{
    public class CashFlowTransactionModel
    {
        /// <summary>
        /// Type is written by enum name. Date is a DateTime here, not a tick count as in
        /// CashFlowTransaction.
        /// </summary>
        [JsonProperty("type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public TransactionType Type { get; set; }

        [JsonProperty("amount")]
        public decimal Amount { get; set; }

        [JsonProperty("date")]
        public DateTime Date { get; set; }
    }
}
