/*
 * Single-use property attribute holding one flag, IgnoreUnknownTypes, which stays false unless
 * true is passed to the constructor.
 */
using System;

namespace TelnoVik.Billy.Core.Serialization.CustomSerialization
{
    [AttributeUsage(AttributeTargets.Property)]
    internal class IgnoreUnknownTypesAttribute : Attribute
    {
        public IgnoreUnknownTypesAttribute(bool jsonIgnoreUnknownTypes = false)
        {
            IgnoreUnknownTypes = jsonIgnoreUnknownTypes;
        }

        public bool IgnoreUnknownTypes { get; }
    }
}
