/*
 * Marker attribute, allowed only on classes, that carries no data of its own.
 */
namespace TelnoVik.Talk.Dlp.Common.Attributes;

[AttributeUsage(AttributeTargets.Class)]
public class HasIcapHeadersAttribute : Attribute;
