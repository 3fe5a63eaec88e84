/*
 * Attribute allowed only on properties, holding a header name and an optional format string; both
 * are fixed at construction and can't change afterwards.
 */
namespace TelnoVik.Talk.Dlp.Common.Attributes;

[AttributeUsage(AttributeTargets.Property)]
public class IcapHeaderAttribute : Attribute
{
    public string Name { get; }
    public string? Format { get; }

    public IcapHeaderAttribute(string name, string? format = null)
    {
        Name = name;
        Format = format;
    }
}
