/*
 * Declares an internal attribute that stores nullability flags as a byte array on classes, events,
 * fields, parameters, generic parameters, properties and return values; it cannot be repeated or
 * inherited.
 */
#nullable enable

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Объявляет информацию об анализе <see cref="Nullable"/> в текущей позиции.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Event |
        AttributeTargets.Field |
        AttributeTargets.GenericParameter |
        AttributeTargets.Parameter |
        AttributeTargets.Property |
        AttributeTargets.ReturnValue,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        public NullableAttribute(byte a)
        {
            // A single byte is stored as a one-element array, so both constructors fill
            // NullableFlags the same way.
            NullableFlags = new byte[] { a };
        }

        public NullableAttribute(byte[] a)
        {
            NullableFlags = a;
        }
    }
}
