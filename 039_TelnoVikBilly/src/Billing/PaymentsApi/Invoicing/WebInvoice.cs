/*
 * Invoice request from the web. It holds an optional id and number, the payer and portal user, and
 * the required item list. It also has a visit tag, service center, product and department codes,
 * success and failure return URLs, and an optional shipping mode.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;

namespace TelnoVik.Billy.Billing.PaymentsApi.Invoicing
{
    public class WebInvoice
    {
        /// <summary>
        /// Nullable, so a request may come without an invoice id.
        /// </summary>
        [JsonProperty("invoice-id")]
        public Guid? InvoiceId { get; set; }

        [JsonProperty("payer")]
        public InvoicePayer Payer { get; set; }

        [JsonProperty("portal-user-id")]
        public Guid? PortalUserId { get; set; }

        /// <summary>
        /// Required rejects a null array but lets an empty array through.
        /// </summary>
        [JsonProperty("items")]
        [Required]
        public InvoiceItem[] Items { get; set; }

        [JsonProperty("visit-tag")]
        public string VisitTag { get; set; }

        [JsonProperty("kba-service-center-code")]
        public string KbaServiceCenterCode { get; set; }

        [JsonProperty("kba-product-code")]
        public string KbaProductCode { get; set; }

        [JsonProperty("kba-department-code")]
        public string KbaDepartmentCode { get; set; }

        [JsonProperty("invoice-number")]
        public string InvoiceNumber { get; set; }

        [JsonProperty("return-url")]
        public string ReturnUrl { get; set; }

        [JsonProperty("fail-return-url")]
        public string FailReturnUrl { get; set; }

        /// <summary>
        /// Nullable, and written by enum name when it is set.
        /// </summary>
        [JsonProperty("shipping-mode")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ShippingMode? ShippingMode { get; set; }
    }
}
