// Stand-in for GroBuf's Serializer: a reflection-based binary serializer over BinaryWriter/BinaryReader.
// Layout: reference and nullable values carry a presence byte; collections a count; objects their members in extractor order.
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using GroBuf.DataMembersExtracters;

namespace GroBuf;

public class Serializer : ISerializer
{
    private readonly IDataMembersExtractor dataMembersExtractor;
    private readonly bool writeEmptyObjects;
    private readonly ConcurrentDictionary<Type, PropertyInfo[]> members = new();

    public Serializer(IDataMembersExtractor dataMembersExtractor, IGroBufCustomSerializerCollection? customSerializerCollection = null, GroBufOptions options = GroBufOptions.None)
    {
        this.dataMembersExtractor = dataMembersExtractor;
        writeEmptyObjects = options.HasFlag(GroBufOptions.WriteEmptyObjects);
    }

    public byte[] Serialize<T>(T obj) => Serialize(typeof(T), obj!);

    public byte[] Serialize(Type type, object obj)
    {
        using var stream = new MemoryStream();
        using (var writer = new BinaryWriter(stream, Encoding.UTF8, true))
            Write(writer, type, obj);
        return stream.ToArray();
    }

    public T Deserialize<T>(byte[] data) => (T)Deserialize(typeof(T), data);

    public object Deserialize(Type type, byte[] data)
    {
        using var reader = new BinaryReader(new MemoryStream(data), Encoding.UTF8);
        var result = Read(reader, type);
        if (reader.BaseStream.Position != data.Length)
            throw new InvalidDataException($"{data.Length - reader.BaseStream.Position} bytes left after reading {type.Name}");
        return result!;
    }

    private void Write(BinaryWriter writer, Type type, object? value)
    {
        var underlying = Nullable.GetUnderlyingType(type);
        if (!type.IsValueType || underlying != null)
        {
            var present = value != null && (writeEmptyObjects || !IsPlainObject(type) || !IsEmpty(type, value));
            writer.Write(present);
            if (!present)
                return;
            type = underlying ?? type;
        }

        if (type.IsEnum)
        {
            writer.Write(Convert.ToInt64(value));
            return;
        }

        switch (value)
        {
            case bool v: writer.Write(v); return;
            case byte v: writer.Write(v); return;
            case sbyte v: writer.Write(v); return;
            case short v: writer.Write(v); return;
            case ushort v: writer.Write(v); return;
            case int v: writer.Write(v); return;
            case uint v: writer.Write(v); return;
            case long v: writer.Write(v); return;
            case ulong v: writer.Write(v); return;
            case float v: writer.Write(v); return;
            case double v: writer.Write(v); return;
            case decimal v: writer.Write(v); return;
            case char v: writer.Write(v); return;
            case string v: writer.Write(v); return;
            case Guid v: writer.Write(v.ToByteArray()); return;
            case DateTime v: writer.Write(v.ToBinary()); return;
            case TimeSpan v: writer.Write(v.Ticks); return;
            case DateTimeOffset v:
                writer.Write(v.Ticks);
                writer.Write(v.Offset.Ticks);
                return;
            case byte[] v:
                writer.Write(v.Length);
                writer.Write(v);
                return;
        }

        if (GetDictionaryTypes(type) is ({ } keyType, { } valueType))
        {
            var dictionary = (IDictionary)value!;
            writer.Write(dictionary.Count);
            foreach (DictionaryEntry entry in dictionary)
            {
                Write(writer, keyType, entry.Key);
                Write(writer, valueType, entry.Value);
            }
            return;
        }

        if (GetElementType(type) is { } elementType)
        {
            var items = ((IEnumerable)value!).Cast<object?>().ToList();
            writer.Write(items.Count);
            foreach (var item in items)
                Write(writer, elementType, item);
            return;
        }

        // Members are written in extractor order with no names or type codes, so reading works
        // only against the same member list. Real GroBuf prefixes values with type codes and
        // members with name hashes, which lets it skip unknown members and tolerate added or
        // removed ones.
        foreach (var member in GetMembers(type))
            Write(writer, member.PropertyType, member.GetValue(value));
    }

    private object? Read(BinaryReader reader, Type type)
    {
        var underlying = Nullable.GetUnderlyingType(type);
        if (!type.IsValueType || underlying != null)
        {
            if (!reader.ReadBoolean())
                return null;
            type = underlying ?? type;
        }

        if (type.IsEnum)
            return Enum.ToObject(type, reader.ReadInt64());

        switch (Type.GetTypeCode(type))
        {
            case TypeCode.Boolean: return reader.ReadBoolean();
            case TypeCode.Byte: return reader.ReadByte();
            case TypeCode.SByte: return reader.ReadSByte();
            case TypeCode.Int16: return reader.ReadInt16();
            case TypeCode.UInt16: return reader.ReadUInt16();
            case TypeCode.Int32: return reader.ReadInt32();
            case TypeCode.UInt32: return reader.ReadUInt32();
            case TypeCode.Int64: return reader.ReadInt64();
            case TypeCode.UInt64: return reader.ReadUInt64();
            case TypeCode.Single: return reader.ReadSingle();
            case TypeCode.Double: return reader.ReadDouble();
            case TypeCode.Decimal: return reader.ReadDecimal();
            case TypeCode.Char: return reader.ReadChar();
            case TypeCode.String: return reader.ReadString();
            case TypeCode.DateTime: return DateTime.FromBinary(reader.ReadInt64());
        }

        if (type == typeof(Guid))
            return new Guid(reader.ReadBytes(16));
        if (type == typeof(TimeSpan))
            return new TimeSpan(reader.ReadInt64());
        if (type == typeof(DateTimeOffset))
            return new DateTimeOffset(reader.ReadInt64(), new TimeSpan(reader.ReadInt64()));
        if (type == typeof(byte[]))
            return reader.ReadBytes(reader.ReadInt32());

        if (GetDictionaryTypes(type) is ({ } keyType, { } valueType))
        {
            var dictionaryType = type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(keyType, valueType) : type;
            var dictionary = (IDictionary)Activator.CreateInstance(dictionaryType)!;
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
                dictionary.Add(Read(reader, keyType)!, Read(reader, valueType));
            return dictionary;
        }

        if (GetElementType(type) is { } elementType)
        {
            var count = reader.ReadInt32();
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType))!;
            for (var i = 0; i < count; i++)
                list.Add(Read(reader, elementType));
            if (type.IsArray)
            {
                var array = Array.CreateInstance(elementType, count);
                list.CopyTo(array, 0);
                return array;
            }
            if (type.IsInstanceOfType(list))
                return list;
            var collection = Activator.CreateInstance(type)!;
            var add = type.GetMethod("Add", [elementType])!;
            foreach (var item in list)
                add.Invoke(collection, [item]);
            return collection;
        }

        if (type.IsAbstract || type.IsInterface || type == typeof(object))
            throw new NotSupportedException($"Cannot create an instance of {type.Name}");
        var result = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) is { } constructor
                         ? constructor.Invoke(null)
                         : RuntimeHelpers.GetUninitializedObject(type);
        foreach (var member in GetMembers(type))
            member.SetValue(result, Read(reader, member.PropertyType));
        return result;
    }

    private PropertyInfo[] GetMembers(Type type)
    {
        return members.GetOrAdd(type, t => t.IsAbstract || t.IsInterface || t == typeof(object)
                                               ? throw new NotSupportedException($"Cannot serialize members of {t.Name}")
                                               : dataMembersExtractor.GetMembers(t));
    }

    private bool IsEmpty(Type type, object? value)
    {
        if (value == null)
            return true;
        if (type.IsValueType && !IsPlainObject(type))
            return value.Equals(Activator.CreateInstance(type));
        return IsPlainObject(type) && GetMembers(type).All(m => IsEmpty(m.PropertyType, m.GetValue(value)));
    }

    private static bool IsPlainObject(Type type)
    {
        type = Nullable.GetUnderlyingType(type) ?? type;
        return !type.IsPrimitive && !type.IsEnum && type != typeof(string) && type != typeof(decimal) && type != typeof(Guid)
               && type != typeof(DateTime) && type != typeof(DateTimeOffset) && type != typeof(TimeSpan)
               && !typeof(IEnumerable).IsAssignableFrom(type);
    }

    private static (Type, Type)? GetDictionaryTypes(Type type)
    {
        var dictionary = (type.IsInterface ? new[] {type}.Concat(type.GetInterfaces()) : type.GetInterfaces())
            .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>));
        return dictionary == null ? null : (dictionary.GetGenericArguments()[0], dictionary.GetGenericArguments()[1]);
    }

    private static Type? GetElementType(Type type)
    {
        if (type.IsArray)
            return type.GetElementType();
        var enumerable = (type.IsInterface ? new[] {type}.Concat(type.GetInterfaces()) : type.GetInterfaces())
            .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
        return enumerable?.GetGenericArguments()[0];
    }
}
