/*
 * Validation attribute that rejects decimals with more digits after the point than the limit
 * passed to its constructor.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;

namespace TelnoVik.Billy.Billing.PaymentsApi.Validation;

[AttributeUsage(AttributeTargets.Property)]
public class TrailingZeroesAttribute : ValidationAttribute
{
    public TrailingZeroesAttribute(uint maxTrailingZeroes)
    {
        this.maxTrailingZeroes = maxTrailingZeroes;
    }

    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        decimal decimalValue;
        // Any other type, null included, fails validation.
        if (value is decimal val)
        {
            decimalValue = val;
        }
        else
        {
            return new ValidationResult("Неподдерживаемый тип данных");
        }

        // Decimal text keeps the value's scale and uses a dot under the invariant culture. With a
        // limit of 2, 12.345 gives "12.345" with the dot at index 2, and 6 - 2 - 1 = 3 digits, so
        // it fails; 12.30 gives 2 digits and passes.
        var strRepresentation = decimalValue.ToString(CultureInfo.InvariantCulture);
        var lastIndexOfDot = strRepresentation.LastIndexOf('.');
        if (lastIndexOfDot != -1 && strRepresentation.Length - lastIndexOfDot - 1 > maxTrailingZeroes)
        {
            return new ValidationResult("Допустимо не больше двух знаков после запятой");
        }

        return ValidationResult.Success;
    }

    private readonly uint maxTrailingZeroes;
}
