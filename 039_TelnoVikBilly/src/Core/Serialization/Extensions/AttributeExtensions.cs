/*
 * Looks up custom attributes through reflection on attribute providers, enum values and types. The
 * Find methods return null or an empty array when nothing matches, while the Read and Get methods
 * throw AttributeNotFoundException instead. The enum overloads turn the value into its named
 * member and reuse the provider lookup. GetAllAttributes scans a struct type's public static
 * fields by value, and GetAttribute builds on it, throwing AmbiguousAttributeException when more
 * than one attribute matches.
 */
using System;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;

namespace TelnoVik.Billy.Core.Serialization.Extensions
{
    internal static class AttributeExtensions
    {
        /// <summary>
        /// Returns the first matching attribute in the order reflection reports them, or null if
        /// there is none; withInherit also searches base declarations where the attribute type
        /// allows it.
        /// </summary>
        [CanBeNull]
        public static TResult FindAttribute<TResult>([NotNull] this ICustomAttributeProvider provider, bool withInherit = true) where TResult : Attribute
        {
            return provider.GetCustomAttributes(typeof(TResult), withInherit).Cast<TResult>().FirstOrDefault();
        }

        [NotNull]
        public static TResult[] FindAttributes<TResult>([NotNull] this ICustomAttributeProvider provider, bool withInherit = true) where TResult : Attribute
        {
            return provider.GetCustomAttributes(typeof(TResult), withInherit).Cast<TResult>().ToArray();
        }

        [CanBeNull]
        public static TAttribute FindAttribute<TAttribute>([NotNull] this Enum value) where TAttribute : Attribute
        {
            // The value's name selects its member, so a value with no single named member, such as
            // an undefined number or a combination of flags, yields an empty array and the
            // indexing throws.
            var field = value.GetType().GetMember(value.ToString())[0];
            return field.FindAttribute<TAttribute>();
        }

        [NotNull]
        public static TResult ReadAttribute<TResult>([NotNull] this ICustomAttributeProvider provider) where TResult : Attribute
        {
            var attribute = provider.FindAttribute<TResult>();
            if(attribute == null)
                throw new AttributeNotFoundException(typeof(TResult), provider.GetType());
            return attribute;
        }

        [NotNull]
        public static TAttribute ReadAttribute<TAttribute>([NotNull] this Enum value) where TAttribute : Attribute
        {
            var attribute = value.FindAttribute<TAttribute>();
            if(attribute == null)
                throw new AttributeNotFoundException(typeof(TAttribute), value.GetType());
            return attribute;
        }

        /// <summary>
        /// Needs exactly one match: two TAttr attributes on the matching field throw
        /// AmbiguousAttributeException, and none, or no matching field, throws
        /// AttributeNotFoundException.
        /// </summary>
        public static TAttr GetAttribute<TStruct, TAttr>(this TStruct structValue)
            where TStruct : struct
            where TAttr : Attribute
        {
            var attrs = structValue.GetAllAttributes<TStruct, TAttr>();
            if(attrs.Length > 1)
                throw new AmbiguousAttributeException(typeof(TAttr));
            if(attrs.Length == 1)
                return attrs[0];
            throw new AttributeNotFoundException(typeof(TAttr), typeof(TStruct));
        }

        [NotNull]
        public static TAttr[] GetAllAttributes<TStruct, TAttr>(this TStruct structValue)
            where TStruct : struct
            where TAttr : Attribute
        {
            var memberInfo = typeof(TStruct);
            var fields = memberInfo.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField);
            foreach(var fieldInfo in fields)
            {
                // Fields are compared by value in the order GetFields returns them, so when two
                // names share one value only the first field is read; inherited attributes are not
                // included.
                if(!fieldInfo.GetValue(null).Equals(structValue))
                    continue;
                return (TAttr[])fieldInfo.GetCustomAttributes(typeof(TAttr), false);
            }
            return Array.Empty<TAttr>();
        }

        public static bool HasAttribute<TAttribute>([NotNull] this Type type) where TAttribute : Attribute
        {
            // True when the type itself, with inheritance, or any of its public methods carries
            // the attribute.
            return type.FindAttribute<TAttribute>(true) != null || type.GetMethods().Any(m => m.FindAttribute<TAttribute>(true) != null);
        }

        public static bool HasAttributeWithItsAssembly<TAttribute>([NotNull] this Type type, bool withInherit = false) where TAttribute : Attribute
        {
            // withInherit applies only to the type; the assembly is always checked too, so an
            // assembly-level attribute makes this true for every type in that assembly.
            return type.FindAttribute<TAttribute>(withInherit) != null || type.Assembly.FindAttribute<TAttribute>(true) != null;
        }
    }

    internal class AmbiguousAttributeException : Exception
    {
        public AmbiguousAttributeException([NotNull] Type attrType)
            : base("Ambiguous attributes of type " + attrType.FullName + " found.")
        {
        }
    }

    internal class AttributeNotFoundException : Exception
    {
        public AttributeNotFoundException([NotNull] Type attrType, [NotNull] Type checkedType)
            : base($"Attribute of type {attrType.FullName} not found for type {checkedType.FullName}.")
        {
        }
    }
}
