/*
 * Checks that a numeric field is not negative. Null passes, int, double or decimal values of zero
 * or more pass, and any other type fails as an invalid type.
 */
using System.ComponentModel.DataAnnotations;

namespace Talk.Platform.Common.Attributes;

public class NonNegativeAttribute : ValidationAttribute
{
	private const string DefaultErrorMessage = "Значение поля {0} должно быть больше 0";

	protected override ValidationResult IsValid(object value, ValidationContext validationContext)
	{
		var fieldName = validationContext.DisplayName;

		// ReSharper disable once ConvertSwitchStatementToSwitchExpression
		switch (value)
		{
			case null:
				return ValidationResult.Success;
			case int i:
				if (i < 0)
				{
					return new ValidationResult(GetErrorMessage(fieldName));
				}
				break;
			case double d:
				if (d < 0.0)
				{
					return new ValidationResult(GetErrorMessage(fieldName));
				}
				break;
			case decimal m:
				if (m < 0)
				{
					return new ValidationResult(GetErrorMessage(fieldName));
				}
				break;
			default:
				return new ValidationResult($"Недопустимый тип значения поля {fieldName}.");
		}

		return ValidationResult.Success;
	}

	/// <summary>
	/// Returns the attribute's ErrorMessage when one is set, otherwise the default text with the
	/// field's display name put in place of {0}.
	/// </summary>
	private string GetErrorMessage(string fieldName)
	{
		if (!string.IsNullOrEmpty(ErrorMessage))
		{
			return ErrorMessage;
		}

		return string.Format(DefaultErrorMessage, fieldName);
	}
}
