/*
 * Repeatable property attribute pairing one discriminator value with the Type it selects; the
 * value is held as object so any attribute-constant kind fits.
 */
using System;

namespace TelnoVik.Billy.Core.Serialization.CustomSerialization
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    internal class PolymorphicSubtypeAttribute : Attribute
    {
        public PolymorphicSubtypeAttribute(object discriminator, Type type)
        {
            Discriminator = discriminator;
            Type = type;
        }

        public object Discriminator { get; private set; }
        public Type Type { get; private set; }
    }
}
