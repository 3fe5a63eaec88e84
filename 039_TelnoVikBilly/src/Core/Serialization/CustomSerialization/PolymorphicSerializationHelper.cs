/*
 * Custom GroBuf size counter, writer and reader for a polymorphic base TBase, storing each object
 * as its discriminator value followed by its own data. Writing and sizing take the discriminator
 * from the object's property getter, let the resolver convert it, and serialize it with the
 * property type's delegate. Reading decodes that value first, resolves the concrete type, creates
 * it and reads the rest into it. The size counter adds up the same two parts the writer emits.
 */
using System;

using GroBuf;

using TelnoVik.Billy.Core.Serialization.CustomSerialization.PolymorphicSerialization;

namespace TelnoVik.Billy.Core.Serialization.CustomSerialization
{
    internal class PolymorphicSerializationHelper<TBase>
        where TBase : class
    {
        [GroBufSizeCounter]
        public static SizeCounterDelegate GetSizeCounter(Func<Type, SizeCounterDelegate> sizeCountersFactory, SizeCounterDelegate baseSizeCounter)
        {
            return (o, writeEmpty, context) =>
                   {
                       var discriminatorInfo = DiscriminatorGetters.Provide(typeof(TBase))
                                                                   .GetDiscriminatorInfo(typeof(TBase), p => p.GetMethod!.Invoke(o, null)!.ToString()!);
                       var discriminatorSizeCounter = sizeCountersFactory(discriminatorInfo.DiscriminatorType);
                       var discriminatorSize = discriminatorSizeCounter(discriminatorInfo.DiscriminatorValue, writeEmpty, context);

                       // The base delegate serves an exact TBase; any subtype is measured with the
                       // factory's delegate for its runtime type.
                       var sizeCounter = o.GetType() == typeof(TBase) ? baseSizeCounter : sizeCountersFactory(o.GetType());
                       var size = sizeCounter(o, writeEmpty, context);
                       return discriminatorSize + size;
                   };
        }

        [GroBufWriter]
        public static WriterDelegate GetWriter(Func<Type, WriterDelegate> writersFactory, WriterDelegate baseWriter)
        {
            return (o, writeEmpty, result, ref index, context) =>
                   {
                       var discriminatorInfo = DiscriminatorGetters.Provide(typeof(TBase))
                                                                   .GetDiscriminatorInfo(typeof(TBase), p => p.GetMethod!.Invoke(o, null)!.ToString()!);
                       var discriminatorWriter = writersFactory(discriminatorInfo.DiscriminatorType);
                       // The discriminator goes first and advances index, so a reader can learn
                       // the type before reading the body.
                       discriminatorWriter(discriminatorInfo.DiscriminatorValue, writeEmpty, result, ref index, context);
                       var objectWriter = o.GetType() == typeof(TBase) ? baseWriter : writersFactory(o.GetType());
                       objectWriter(o, writeEmpty, result, ref index, context);
                   };
        }

        [GroBufReader]
        public static ReaderDelegate GetReader(Func<Type, ReaderDelegate> readersFactory, ReaderDelegate baseReader)
        {
            return (IntPtr data, ref int index, ref object result, ReaderContext context) =>
                   {
                       var provider = DiscriminatorGetters.Provide(typeof(TBase));
                       var propertyInfo = provider.GetDiscriminatorPropertyInfo(typeof(TBase));
                       var discriminatorReader = readersFactory(propertyInfo.PropertyType);
                       object? discriminatorObject = null;
                       discriminatorReader(data, ref index, ref discriminatorObject, context);
                       // This path is always strict: an unknown discriminator throws
                       // SerializationException regardless of IgnoreUnknownTypes.
                       var realType = provider.GetRealObjectType(typeof(TBase), _ => discriminatorObject!.ToString()!);
                       // The instance is created before the body reader runs, so that reader fills
                       // the existing result; realType needs a public parameterless constructor.
                       result = Activator.CreateInstance(realType);
                       var valueReader = realType == typeof(TBase) ? baseReader : readersFactory(realType);
                       valueReader(data, ref index, ref result, context);
                   };
        }
    }
}
