using System;

namespace TelnoVik.Billy.Core.Serialization.CustomSerialization
{
    /// <summary>
    /// A marker with no data, and only properties can carry it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal class PolymorphicDiscriminatorAttribute : Attribute
    {
    }
}
