using System.ComponentModel.DataAnnotations;

namespace Backyard.Extensions.Validation;

/// <summary>
/// Атрибут валидации, применяющий стандартную проверку <see cref="Validator"/> ко всему объекту.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
public sealed class ValidateObjectAttribute : ValidationAttribute
{
    /// <inheritdoc/>
    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        // A null value is treated as valid; requiring a value is left to other attributes.
        if (value is null)
        {
            return ValidationResult.Success;
        }

        var innerContext = new ValidationContext(value);
        var innerResults = new List<ValidationResult>();

        // The final true validates all properties, not only Required ones; the boolean return is
        // ignored because innerResults already tells success apart.
        Validator.TryValidateObject(value, innerContext, innerResults, true);

        if (innerResults.Count is 0)
        {
            return ValidationResult.Success;
        }

        // MemberName can be null when validating a parameter or whole object, in which case the
        // composite result names no members.
        var memberNames = validationContext.MemberName is { } name ? new[] { name } : null;
        var compositeResult = new CompositeValidationResult(
            FormatErrorMessage(validationContext.DisplayName),
            memberNames);

        // Перекладываем все найденные ошибки внутрь составного результата для сохранения дерева ошибок
        innerResults.ForEach(compositeResult.AddResult);

        return compositeResult;
    }
}
