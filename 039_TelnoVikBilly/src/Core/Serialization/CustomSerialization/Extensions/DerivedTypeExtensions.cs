/*
 * Lists every exported type assignable to the given type, except the type itself, drawn only from
 * already loaded, non-dynamic assemblies whose full name contains "billy" in any letter case;
 * interfaces and abstract types are included.
 */
using System;
using System.Linq;

namespace TelnoVik.Billy.Core.Serialization.CustomSerialization.Extensions
{
    internal static class DerivedTypeExtensions
    {
        public static Type[] GetDerivedType(this Type type)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                            .Where(a => a.FullName.IndexOf("billy", StringComparison.OrdinalIgnoreCase) >= 0)
                            .Where(assembly => !assembly.IsDynamic)
                            .SelectMany(assembly => assembly.GetExportedTypes())
                            .Where(t => type.IsAssignableFrom(t) && t != type)
                            .ToArray();
        }
    }
}
