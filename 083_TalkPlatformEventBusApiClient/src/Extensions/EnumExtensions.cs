/*
 * Gives the wire name of an enum value: the EnumMember attribute's Value when there is one,
 * otherwise the name from ToString.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace Talk.Platform.EventBus.Api.Client.Extensions
{
    public static class EnumExtensions
    {
        public static string ToEnumMemberValue<T>(this T value)
            where T : Enum
        {
            // A combined flags value matches no single member, so it falls back to ToString.
            var member = typeof(T).GetMember(value.ToString()).FirstOrDefault();
            var attribute = member?.GetCustomAttribute<EnumMemberAttribute>();
            return attribute?.Value ?? value.ToString();
        }
    }
}
