/*
 * Fails a field that is not an IEnumerable<object>, which includes null and collections of value
 * types such as List<int>, since generic variance covers only reference types. Also fails any
 * sequence that holds a null element.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Talk.Platform.Common.Attributes;

public class NonNullElementsAttribute : ValidationAttribute
{
	protected override ValidationResult IsValid(object value, ValidationContext validationContext)
	{
		if (value is IEnumerable<object> enumerable)
		{
			var containsNull = enumerable
				.Any(element => element == null);

			if (containsNull)
			{
				return new ValidationResult($"Нельзя передавать null в качестве элемента массива {validationContext.DisplayName}");
			}
		}
		else
		{
			return new ValidationResult($"Недопустимый тип поля {validationContext.DisplayName}");
		}

		return ValidationResult.Success;
	}
}
