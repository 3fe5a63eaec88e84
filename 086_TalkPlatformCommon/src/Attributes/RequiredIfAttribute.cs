/*
 * Makes a field required only while another public property of the same object has a given value.
 * That property is looked up by name through reflection when validation runs.
 */
using System.ComponentModel.DataAnnotations;

namespace Talk.Platform.Common.Attributes;

public class RequiredIfAttribute : ValidationAttribute
{
	private readonly string _propertyName;
	private readonly object _propertyValue;

	public RequiredIfAttribute(string propertyName, object propertyValue)
	{
		_propertyName = propertyName;
		_propertyValue = propertyValue;
	}

	protected override ValidationResult IsValid(object value, ValidationContext validationContext)
	{
		var instance = validationContext.ObjectInstance;
		var propertyInfo = instance.GetType().GetProperty(_propertyName);
		if (propertyInfo == null)
		{
			return new ValidationResult("Unknown property: " + _propertyName);
		}

		var dependentValue = propertyInfo.GetValue(instance, null);
		// object.Equals compares the boxed values, so RequiredIf("Kind", 2) with Kind equal to 2
		// and this field null fails.
		if (Equals(dependentValue, _propertyValue) && value == null)
		{
			return new ValidationResult(ErrorMessage);
		}

		return ValidationResult.Success;
	}
}
