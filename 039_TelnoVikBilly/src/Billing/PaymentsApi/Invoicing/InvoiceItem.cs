/*
 * One invoice line guarded by validation attributes: a required name, positive unit price and
 * quantity, a required VAT rate checked by VatRate, and optional product and department codes.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;

using TelnoVik.Billy.Billing.PaymentsApi.Validation;

namespace TelnoVik.Billy.Billing.PaymentsApi.Invoicing
{
    public class InvoiceItem
    {
        [JsonProperty("name")]
        [Required]
        [StringLength(1000, MinimumLength = 1)]
        public string Name { get; set; }

        /// <summary>
        /// Range with double bounds converts the decimal to double. A price of 0 or below fails
        /// with the given message, and 0.01 passes; quantity follows the same rule.
        /// </summary>
        [JsonProperty("unit-price")]
        [Required]
        [Range(double.Epsilon, double.MaxValue, ErrorMessage = "Стоимость должна быть больше нуля")]
        [TrailingZeroes(2)]
        public decimal UnitPrice { get; set; }

        [JsonProperty("quantity")]
        [Required]
        [Range(double.Epsilon, double.MaxValue, ErrorMessage = "Количество должно быть больше нуля")]
        [TrailingZeroes(2)]
        public decimal Quantity { get; set; }

        [JsonProperty("vat-rate")]
        [Required]
        [VatRate]
        public decimal VatRate { get; set; }

        /// <summary>
        /// StringLength skips null, so the codes may be omitted. When a code is given, it must be 1
        /// to 1000 characters long.
        /// </summary>
        [JsonProperty("kba-product-code")]
        [StringLength(1000, MinimumLength = 1)]
        public string KbaProductCode { get; set; }

        [JsonProperty("kba-department-code")]
        [StringLength(1000, MinimumLength = 1)]
        public string KbaDepartmentCode { get; set; }
    }
}
