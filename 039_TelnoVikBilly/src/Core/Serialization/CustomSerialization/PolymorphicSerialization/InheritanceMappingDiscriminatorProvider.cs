/*
 * Resolves concrete types from an explicit table. The discriminator property carries one
 * PolymorphicSubtypeAttribute per subtype, each pairing a discriminator value with a type, and the
 * table built from them is cached per owner type. Incoming text is used as the key directly, or is
 * parsed case-insensitively into the enum when the property is an enum. The mapped type must be
 * the base or derive from it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

using JetBrains.Annotations;
using InheritanceMappingAttribute = TelnoVik.Billy.Core.Serialization.CustomSerialization.PolymorphicSubtypeAttribute;

namespace TelnoVik.Billy.Core.Serialization.CustomSerialization.PolymorphicSerialization
{
    internal class InheritanceMappingResolver : IPolymorphicTypeResolver
    {
        public Type DiscriminatorAttribute => typeof(InheritanceMappingAttribute);

        /// <summary>
        /// Strict variant: a value absent from the table throws SerializationException with the
        /// base type name and the key.
        /// </summary>
        public Type GetRealObjectType(Type serializationObjectBaseType, Func<PropertyInfo, string> getDiscriminatorValue)
        {
            PropertyInfo? discriminatorPropertyInfo;
            object? discriminator;
            var realType = GetRealObjectType(serializationObjectBaseType, getDiscriminatorValue, out discriminatorPropertyInfo, out discriminator);

            return realType ?? throw new SerializationException($"Не смогли определить тип для дискриминатора {serializationObjectBaseType.Name} - ({discriminator})");
        }

        public Type? GetUnsafeRealObjectType(Type serializationObjectBaseType, Func<PropertyInfo, string> getDiscriminatorValue)
        {
            PropertyInfo? discriminatorPropertyInfo;
            object? discriminator;
            return GetRealObjectType(serializationObjectBaseType, getDiscriminatorValue, out discriminatorPropertyInfo, out discriminator);
        }

        /// <summary>
        /// For a non-enum property the reported value is the raw text, while DiscriminatorType is
        /// still the property's declared type.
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
            // Inherited public properties are searched; two marked properties make SingleOrDefault
            // throw, and a type with none is cached as null and rejected on each call.
            var propertyInfo = discriminatorProperties.GetOrAdd(discriminatorOwnerType,
                                                                t =>
                                                                t.GetProperties().Where(x => x.GetCustomAttributes(typeof(InheritanceMappingAttribute)).Any())
                                                                 .SingleOrDefault());
            return propertyInfo ?? throw new SerializationException("Не смогли найти свойство с аттрибутом SerializerInheritanceMappingAttribute у типа " + discriminatorOwnerType.FullName);
        }

        [CanBeNull]
        private Type? GetRealObjectType([NotNull] Type serializationObjectBaseType, [NotNull] Func<PropertyInfo, string> getDiscriminatorValue, [NotNull] out PropertyInfo discriminatorPropertyInfo, [NotNull] out object discriminator)
        {
            // Building or fetching the table first also fails when the type has no marked
            // property.
            var mappings = GetMappings(serializationObjectBaseType);
            discriminatorPropertyInfo = GetDiscriminatorPropertyInfo(serializationObjectBaseType);
            discriminator = getDiscriminatorValue(discriminatorPropertyInfo);
            // For enums the delegate is called a second time and the text is parsed ignoring case,
            // so text differing only in letter case finds the same member; unparsable text leaves
            // null, which matches nothing.
            if (discriminatorPropertyInfo.PropertyType.IsEnum)
                discriminator = Enum.TryParse(discriminatorPropertyInfo.PropertyType, getDiscriminatorValue(discriminatorPropertyInfo), true, out var value) ? value : null;
            // The table uses default object equality, so for a non-enum property the text matches
            // only a mapping whose value is the same string, compared case-sensitively.
            var type = SafeGet(mappings, discriminator);
            if (type == null)
                return null;
            // A mapping that points outside the base hierarchy throws instead of returning a type
            // the caller could not assign.
            if (type != serializationObjectBaseType && !serializationObjectBaseType.IsAssignableFrom(type))
                throw new SerializationException("Класс " + serializationObjectBaseType.FullName + " не является базовым для " + type.FullName);
            return type;
        }

        [CanBeNull]
        private static TValue? SafeGet<TKey, TValue>([NotNull] IDictionary<TKey, TValue> dictionary, [CanBeNull] TKey key)
        {
            // Dictionary rejects null keys, so a null key is treated as not found.
            if (key == null)
                return default(TValue);
            TValue? value;
            if (!dictionary.TryGetValue(key, out value))
                return default(TValue);
            return value;
        }

        [NotNull, ItemNotNull]
        private Dictionary<object, Type> GetMappings([NotNull] Type discriminatorOwnerType)
        {
            // ToDictionary throws if two attributes on the property share a discriminator value.
            return discriminatorMappings.GetOrAdd(discriminatorOwnerType,
                                                  t => GetDiscriminatorPropertyInfo(t).GetCustomAttributes(typeof(InheritanceMappingAttribute)).Cast<InheritanceMappingAttribute>().ToDictionary(x => x.Discriminator, x => x.Type));
        }

        private static readonly ConcurrentDictionary<Type, Dictionary<object, Type>> discriminatorMappings = new ConcurrentDictionary<Type, Dictionary<object, Type>>();

        private static readonly ConcurrentDictionary<Type, PropertyInfo?> discriminatorProperties = new ConcurrentDictionary<Type, PropertyInfo?>();
    }

    /// <summary>
    /// Pairs the discriminator property type with the value the resolver derived, so GroBuf writers
    /// can pick a serializer for that type.
    /// </summary>
    internal class DiscriminatorInfo
    {
        public Type DiscriminatorType { get; set; }
        public object DiscriminatorValue { get; set; }
    }
}
