/*
 * Accepts only non-empty strings made of lowercase Latin letters, digits, underscore or hyphen.
 * Null or non-string values fail as an invalid type.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace Talk.Platform.Common.Attributes;

public class RoomNameValidationAttribute : ValidationAttribute
{
	// Allowed only lowercase Latin letters, digits, _ or -
	private readonly Regex _allowedLetters = new(@"^[a-z0-9_-]+$", RegexOptions.Compiled);

	protected override ValidationResult IsValid(object value, ValidationContext validationContext)
	{
		var roomName = value as string;
		if (roomName == null)
		{
			return new ValidationResult($"Недопустимый тип поля {validationContext.DisplayName}");
		}

		// The + quantifier makes an empty string fail, and "Room-1" fails on its uppercase R.
		if (!_allowedLetters.IsMatch(roomName))
		{
			return new ValidationResult(
				$"Поле {validationContext.DisplayName} имеет недопустимые символы. Можно использовать только латинские буквы и цифры в нижнем регистре");
		}

		return ValidationResult.Success;
	}
}
