/*
 * Names a root invoice and an invoice for a recurrent charge, both marked Required.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.Invoicing
{
    public class RecurrentChargeInfo
    {
        [Required]
        [JsonProperty("root-invoice-id")]
        public Guid RootInvoiceId { get; set; }

        [Required]
        [JsonProperty("invoice-id")]
        public Guid InvoiceId { get; set; }
    }
}
