/*
 * Chooses and caches, per type, the polymorphic type resolver to use: the first resolver in a
 * fixed list whose discriminator attribute appears on any public property of the type. Provide
 * requires a match and throws without one, while Exists only reports whether one was found. Both
 * share one cache, so a type is scanned once and a miss is remembered as null.
 */
using JetBrains.Annotations;

using TelnoVik.Billy.Core.Serialization.CustomSerialization.PolymorphicSerialization;

using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace TelnoVik.Billy.Core.Serialization.CustomSerialization
{
    internal static class DiscriminatorGetters
    {
        [NotNull]
        public static IPolymorphicTypeResolver Provide([NotNull] Type objectType)
        {
            // A cached null means no resolver matched, so this throws on every call for that type,
            // not only the first.
            return discriminatorGetterByType.GetOrAdd(objectType, InternalGetGetter) ?? throw new InvalidOperationException("Не смогли найти discriminatorInfoGetter для типа " + objectType.Name);
        }

        public static bool Exists([NotNull] Type objectType)
        {
            return discriminatorGetterByType.GetOrAdd(objectType, InternalGetGetter) != null;
        }

        [CanBeNull]
        private static IPolymorphicTypeResolver InternalGetGetter([NotNull] Type objectType)
        {
            var propertyInfos = objectType.GetProperties();
            // Array order decides which resolver wins when a type's properties carry both
            // resolvers' attributes.
            foreach(var discriminatorInfoGetter in discriminatorInfoGetters)
            {
                if(propertyInfos.Any(prop => PropertyHasAttribute(prop, discriminatorInfoGetter.DiscriminatorAttribute)))
                    return discriminatorInfoGetter;
            }

            return null;
        }

        private static bool PropertyHasAttribute([NotNull] PropertyInfo propertyInfo, [NotNull] Type discriminatorAttribute)
        {
            return propertyInfo.GetCustomAttributes(discriminatorAttribute).Any();
        }

        private static readonly ConcurrentDictionary<Type, IPolymorphicTypeResolver> discriminatorGetterByType = new ConcurrentDictionary<Type, IPolymorphicTypeResolver>();

        private static readonly IPolymorphicTypeResolver[] discriminatorInfoGetters =
        {
            new InheritanceMappingResolver(),
            new DiscriminatorPolymorphicResolver()
        };
    }
}
