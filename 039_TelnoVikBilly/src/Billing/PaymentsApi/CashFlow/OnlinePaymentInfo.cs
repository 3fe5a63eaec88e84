/*
 * Online payment details of a cash flow transaction: aggregator and payment operator enums, plus
 * payment type info, card number and approval code strings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TelnoVik.Billy.Billing.PaymentsApi.CashFlow
{
    public class OnlinePaymentInfo
    {
        /// <summary>
        /// Both enums are non-nullable and written by name, so each always appears in the JSON,
        /// even when it was never set.
        /// </summary>
        [JsonProperty("aggregator")]
        [JsonConverter(typeof(StringEnumConverter))]
        public Aggregator Aggregator { get; set; }

        [JsonProperty("payment-operator")]
        [JsonConverter(typeof(StringEnumConverter))]
        public PaymentOperator PaymentOperator { get; set; }

        [JsonProperty("payment-type-info")]
        public string PaymentTypeInfo { get; set; }

        [JsonProperty("card-number")]
        public string CardNumber { get; set; }

        [JsonProperty("approval-code")]
        public string ApprovalCode { get; set; }
    }
}
