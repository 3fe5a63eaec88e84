/*
 * Validation attribute that accepts only the VAT percentages listed in allowedValues.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace TelnoVik.Billy.Billing.PaymentsApi.Validation
{
    [AttributeUsage(AttributeTargets.Property)]
    public class VatRateAttribute : ValidationAttribute
    {
        protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
        {
            // Decimal equality ignores scale, so 20.00 matches 20.0; null or a non-decimal value
            // fails.
            if (value is decimal val && allowedValues.Contains(val))
                return ValidationResult.Success;

            return new ValidationResult("Недопустимое значение НДС");
        }

        private static readonly decimal[] allowedValues =
        {
            0.0M,
            20.0M,
            22.0M
        };
    }
}
