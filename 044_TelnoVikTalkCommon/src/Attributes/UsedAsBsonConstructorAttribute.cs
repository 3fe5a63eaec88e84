namespace TelnoVik.Talk.Common.Attributes;

/// <summary>
/// Marks a constructor that only the BSON deserializer calls.
/// </summary>
[AttributeUsage(AttributeTargets.Constructor)]
public sealed class UsedAsBsonConstructorAttribute : Attribute
{
}
