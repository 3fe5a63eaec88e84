/*
 * Declares an internal attribute holding one byte flag for a class, struct, interface, delegate or
 * method; it cannot be repeated on a target or inherited.
 */
#nullable enable

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Объявляет контекст анализа null-пригодности на текущей позиции.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Delegate |
        AttributeTargets.Interface |
        AttributeTargets.Method |
        AttributeTargets.Struct,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        public NullableContextAttribute(byte a)
        {
            Flag = a;
        }
    }
}
