/*
 * Decides whether a type supports the <, >, <= and >= operators directly: it checks for
 * primitives, then a fixed set of framework types, then any public static op_GreaterThan taking
 * two values of the type.
 */
using System.Collections.Concurrent;
using System.Reflection;

namespace Talk.Platform.Common.Helpers;

public static class ReflectionHelper
{
    private static readonly ConcurrentDictionary<(string typeName, string methodName, string argsTypeNames), MethodInfo?> MethodCache = new();

    /// <summary>
    /// These types are not primitive but have comparison operators, so they skip the reflection
    /// lookup.
    /// </summary>
    private static readonly HashSet<Type> SupportsCompareOperatorTypes =
    [
        typeof(decimal),
        typeof(DateTime),
        typeof(DateTimeOffset),
        typeof(TimeSpan),
        typeof(Guid),
        typeof(DateOnly)
    ];

    // Проверяет поддерживает ли тип операторы сравнения <, <=, >, >= 
    public static bool SupportsCompareOperator(Type type)
    {
        return type.IsPrimitive
               || SupportsCompareOperatorTypes.Contains(type) ||
               type.GetMethod("op_GreaterThan", BindingFlags.Static | BindingFlags.Public, null, [type, type], null)
               != null;
    }
}
