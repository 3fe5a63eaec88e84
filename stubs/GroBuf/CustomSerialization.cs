// Stand-in for GroBuf's custom serialization contract: the attributes and delegates a custom serializer declares.
// This stand-in's Serializer writes every type itself and calls no custom serializers.
namespace GroBuf;

public interface IGroBufCustomSerializerCollection
{
}

public class WriterContext
{
}

public class ReaderContext
{
}

public delegate int SizeCounterDelegate(object obj, bool writeEmpty, WriterContext context);

public delegate void WriterDelegate(object obj, bool writeEmpty, IntPtr result, ref int index, WriterContext context);

public delegate void ReaderDelegate(IntPtr data, ref int index, ref object result, ReaderContext context);

[AttributeUsage(AttributeTargets.Method)]
public class GroBufSizeCounterAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Method)]
public class GroBufWriterAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Method)]
public class GroBufReaderAttribute : Attribute
{
}
