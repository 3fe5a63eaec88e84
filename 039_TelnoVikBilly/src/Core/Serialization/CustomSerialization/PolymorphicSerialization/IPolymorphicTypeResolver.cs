/*
 * Resolves the concrete type behind a polymorphic base type. It does this by handing a callback a
 * PropertyInfo and receiving that discriminator's string value.
 */
using System;
using System.Reflection;
using JetBrains.Annotations;

namespace TelnoVik.Billy.Core.Serialization.CustomSerialization.PolymorphicSerialization
{
    internal interface IPolymorphicTypeResolver
    {
        [NotNull]
        Type DiscriminatorAttribute { get; }

        [NotNull]
        Type GetRealObjectType([NotNull] Type serializationObjectBaseType, [NotNull] Func<PropertyInfo, string> getDiscriminatorValue);

        [NotNull]
        DiscriminatorInfo GetDiscriminatorInfo([NotNull] Type serializationObjectBaseType, [NotNull] Func<PropertyInfo, string> getDiscriminatorValue);

        [NotNull]
        PropertyInfo GetDiscriminatorPropertyInfo([NotNull] Type discriminatorOwnerType);

        /// <summary>
        /// Takes the same inputs as GetRealObjectType, but may return null where that method is
        /// annotated never to.
        /// </summary>
        [CanBeNull]
        Type GetUnsafeRealObjectType([NotNull] Type serializationObjectBaseType, [NotNull] Func<PropertyInfo, string> getDiscriminatorValue);
    }
}
