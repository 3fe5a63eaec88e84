/*
 * Marker attribute with no data, allowed only on properties.
 */
using System;

namespace Portal.Client.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class BodyFieldAttribute : Attribute
    {
    }
}
