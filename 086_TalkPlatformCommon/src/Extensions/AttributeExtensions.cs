/*
 * Reads a value from an attribute on an enum member. It finds the field named by the value, takes
 * its single attribute of the given type and passes it to getFunc, returning default when either
 * is missing.
 */
using System.Reflection;

namespace Talk.Platform.Common.Extensions;

public static class AttributeExtensions
{
    public static TResult? GetAttributeValue<TAttribute, TResult>(this Enum enumeration, Func<TAttribute, TResult> getFunc)
        where TAttribute : Attribute
    {
        // A combined or undefined value has no field with a matching name, so it returns default.
        var memInfo = enumeration.GetType().GetMember(enumeration.ToString())
            .FirstOrDefault(member => member.MemberType == MemberTypes.Field);
        if (memInfo == null)
        {
            return default;
        }

        var attribute = memInfo.GetCustomAttributes(typeof(TAttribute), false)
            .Cast<TAttribute>()
            .SingleOrDefault();

        if (attribute == null)
        {
            return default;
        }

        return getFunc(attribute);
    }
}
