/*
 * Holds one optional credit payment method entry.
 */
using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.Invoicing
{
    public class PaymentMethods
    {
        /// <summary>
        /// NullValueHandling.Ignore drops the key entirely when no credit method is set.
        /// </summary>
        [JsonProperty("tinkoff-credit", NullValueHandling = NullValueHandling.Ignore)]
        public TinkoffCreditPaymentMethod TinkoffCredit { get; set; }
    }
}
