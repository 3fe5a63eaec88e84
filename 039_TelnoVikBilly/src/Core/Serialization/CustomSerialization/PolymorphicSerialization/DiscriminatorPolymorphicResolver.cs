/*
 * Maps a discriminator value to a concrete type by asking each candidate type what its
 * discriminator property returns. The base type's property marked with
 * PolymorphicDiscriminatorAttribute is found first. Every derived type from the loaded assemblies,
 * plus the base itself when it is concrete, is instantiated. The type whose getter returns a value
 * equal to the parsed discriminator wins. Parsed values are enum members or ints, and both the
 * property lookup and each match are cached in static dictionaries for the process lifetime.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

using JetBrains.Annotations;

using TelnoVik.Billy.Core.Serialization.CustomSerialization.Extensions;

namespace TelnoVik.Billy.Core.Serialization.CustomSerialization.PolymorphicSerialization
{
    internal class DiscriminatorPolymorphicResolver : IPolymorphicTypeResolver
    {
        public Type DiscriminatorAttribute => typeof(PolymorphicDiscriminatorAttribute);

        /// <summary>
        /// Strict variant: an unmatched or unparsable value throws SerializationException naming
        /// the base type and the parsed value.
        /// </summary>
        public Type GetRealObjectType(Type serializationObjectBaseType, Func<PropertyInfo, string> getDiscriminatorValue)
        {
            PropertyInfo? discriminatorPropertyInfo;
            object? discriminatorValue;
            var realType = GetRealObjectType(serializationObjectBaseType, getDiscriminatorValue, out discriminatorPropertyInfo, out discriminatorValue);

            return realType ?? throw new SerializationException($"Не смогли определить тип для дискриминатора {serializationObjectBaseType.Name} - ({discriminatorValue})");
        }

        public Type GetUnsafeRealObjectType(Type serializationObjectBaseType, Func<PropertyInfo, string> getDiscriminatorValue)
        {
            PropertyInfo? discriminatorPropertyInfo;
            object? discriminatorValue;
            return GetRealObjectType(serializationObjectBaseType, getDiscriminatorValue, out discriminatorPropertyInfo, out discriminatorValue);
        }

        /// <summary>
        /// Reports the discriminator property type and the parsed value, not the raw text, so
        /// writers can emit it with the property type's serializer.
        /// </summary>
        public DiscriminatorInfo GetDiscriminatorInfo(Type serializationObjectBaseType, Func<PropertyInfo, string> getDiscriminatorValue)
        {
            PropertyInfo? discriminatorPropertyInfo;
            object? discriminatorValue;
            GetRealObjectType(serializationObjectBaseType, getDiscriminatorValue, out discriminatorPropertyInfo, out discriminatorValue);
            return new DiscriminatorInfo
                   {
                       DiscriminatorType = discriminatorPropertyInfo.PropertyType,
                       DiscriminatorValue = discriminatorValue
                   };
        }

        public PropertyInfo GetDiscriminatorPropertyInfo(Type discriminatorOwnerType)
        {
            // GetProperties includes inherited public properties, so a derived type finds the
            // base's marked property; two marked properties make SingleOrDefault throw, and a type
            // with none is cached as null and throws here on every call.
            var propertyInfo = discriminatorProperties.GetOrAdd(discriminatorOwnerType,
                                                                t =>
                                                                t.GetProperties().SingleOrDefault(x => x.FindAttribute<PolymorphicDiscriminatorAttribute>() != null));
            return propertyInfo ?? throw new SerializationException("Не смогли найти свойство с аттрибутом SerializerDiscriminatorAttribute у типа " + discriminatorOwnerType.FullName);
        }


        [CanBeNull]
        private Type? GetRealObjectType([NotNull] Type serializationObjectBaseType, [NotNull] Func<PropertyInfo, string> getDiscriminatorValue, [NotNull] out PropertyInfo discriminatorPropertyInfo, [NotNull] out object? discriminatorValue)
        {
            discriminatorPropertyInfo = GetDiscriminatorPropertyInfo(serializationObjectBaseType);
            // A discriminator that is not an enum must parse as int; a missing or unparsable value
            // matches no type.
            discriminatorValue = discriminatorPropertyInfo.PropertyType.IsEnum
                                     ? Enum.TryParse(discriminatorPropertyInfo.PropertyType, getDiscriminatorValue(discriminatorPropertyInfo), true, out var enumValue) ? enumValue : null
                                     : int.TryParse(getDiscriminatorValue(discriminatorPropertyInfo), out var intValue) ? intValue : null;
            // The cache key pairs base type and parsed value, so a value with no match is stored
            // as null and later lookups skip the type scan.
            return realTypeByBaseType.GetOrAdd(Tuple.Create(serializationObjectBaseType, discriminatorValue), x => GetRealType(x.Item1, x.Item2));
        }

        [CanBeNull]
        private Type? GetRealType([NotNull] Type baseType, object discriminatorValue)
        {
            var discriminatorProp = GetDiscriminatorPropertyInfo(baseType);
            var derivedTypes = baseType.GetDerivedType();
            // A concrete base type is itself a candidate, so a value its own getter returns
            // resolves to the base.
            if (!baseType.IsAbstract && !baseType.IsInterface)
                derivedTypes = derivedTypes.Concat(new[] {baseType}).ToArray();
            // Equals compares boxed values, so an int 3 from a getter matches a parsed 3; two
            // types returning the same value make SingleOrDefault throw.
            return derivedTypes.SingleOrDefault(x => GetDiscriminatorValue(x, discriminatorProp).Equals(discriminatorValue));
        }

        private static object GetDiscriminatorValue([NotNull] Type type, [NotNull] PropertyInfo discriminatorProp)
        {
            // Each candidate needs a public parameterless constructor, because its discriminator
            // is read from a fresh instance.
            var discriminatorObject = Activator.CreateInstance(type);
            return discriminatorProp.GetMethod!.Invoke(discriminatorObject, Array.Empty<object?>());
        }

        /// <summary>
        /// Keyed by base type and parsed value; null entries record values that matched nothing.
        /// </summary>
        private static readonly ConcurrentDictionary<Tuple<Type, object?>, Type?> realTypeByBaseType = new ConcurrentDictionary<Tuple<Type, object?>, Type?>();

        private static readonly ConcurrentDictionary<Type, PropertyInfo?> discriminatorProperties = new ConcurrentDictionary<Type, PropertyInfo?>();
    }
}
