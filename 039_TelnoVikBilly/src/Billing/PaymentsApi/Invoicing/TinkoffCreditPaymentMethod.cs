/*
 * Status of the credit payment method and an optional signed date.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.Invoicing
{
    public class TinkoffCreditPaymentMethod
    {
        [JsonProperty("status")]
        [Required]
        public TinkoffCreditPaymentMethodStatus Status { get; set; }

        /// <summary>
        /// When SignedDate is null, the key is left out of the JSON instead of being written as
        /// null.
        /// </summary>
        [JsonProperty("signed-date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? SignedDate { get; set; }
    }
}
