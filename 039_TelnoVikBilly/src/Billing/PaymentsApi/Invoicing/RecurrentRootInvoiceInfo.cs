/*
 * Names the root invoice of a recurrent series.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.Invoicing
{
    public class RecurrentRootInvoiceInfo
    {
        [Required]
        [JsonProperty("root-invoice-id")]
        public Guid RootInvoiceId { get; set; }
    }
}
