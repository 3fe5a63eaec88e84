/*
 * Outcome of a recurrent charge for one invoice: a success flag and an error message.
 */
using System;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.Invoicing
{
    public class RecurrentChargeResult
    {
        [JsonProperty("invoice-id")]
        public Guid InvoiceId { get; set; }

        [JsonProperty("is-success")]
        public bool IsSuccess { get; set; }

        [JsonProperty("error-message")]
        public string ErrorMessage { get; set; }
    }
}
