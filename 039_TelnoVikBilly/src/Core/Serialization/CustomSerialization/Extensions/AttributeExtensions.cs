/*
 * Returns the one attribute of type TResult on a reflected member; the null-forgiving operator
 * lets a missing attribute come back as null, which callers test for.
 */
using System;

namespace TelnoVik.Billy.Core.Serialization.CustomSerialization.Extensions
{
    internal static class AttributeExtensions
    {
        public static TResult FindAttribute<TResult>(this System.Reflection.MemberInfo provider)
            where TResult : Attribute
        {
            return System.Reflection.CustomAttributeExtensions.GetCustomAttribute<TResult>(provider)!;
        }
    }
}
