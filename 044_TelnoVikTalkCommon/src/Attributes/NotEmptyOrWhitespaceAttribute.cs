using System.ComponentModel.DataAnnotations;

namespace TelnoVik.Talk.Common.Attributes;

/// <summary>
/// A string must hold a non-whitespace character; null is left to [Required].
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
public sealed class NotEmptyOrWhitespaceAttribute : ValidationAttribute
{
    public override bool IsValid(object? value)
    {
        return value is not string text || !string.IsNullOrWhiteSpace(text);
    }
}
