// Stand-in for Kontur.Binary: length-framed binary records and hex text.
using System.Text;

namespace Kontur.Binary;

/// <summary>
/// A record is an Int32 payload length followed by the payload; FinalizeRecord writes it to the stream.
/// </summary>
public class BinarySerializer
{
    private readonly Stream stream;
    private readonly MemoryStream payload = new();
    private readonly BinaryWriter writer;

    private BinarySerializer(Stream stream)
    {
        this.stream = stream;
        writer = new BinaryWriter(payload, Encoding.UTF8, leaveOpen: true);
    }

    public static BinarySerializer BeginRecord(Stream stream) => new(stream);

    public BinarySerializer Write(Guid value)
    {
        writer.Write(value.ToByteArray());
        return this;
    }

    public BinarySerializer Write(string? value)
    {
        if (value == null)
        {
            writer.Write(-1);
            return this;
        }

        var bytes = Encoding.UTF8.GetBytes(value);
        writer.Write(bytes.Length);
        writer.Write(bytes);
        return this;
    }

    public BinarySerializer Write(long value)
    {
        writer.Write(value);
        return this;
    }

    public BinarySerializer Write(int value)
    {
        writer.Write(value);
        return this;
    }

    public void FinalizeRecord()
    {
        writer.Flush();
        var header = BitConverter.GetBytes((int) payload.Length);
        stream.Write(header, 0, header.Length);
        payload.Position = 0;
        payload.CopyTo(stream);
    }
}

public class BinaryDeserializer
{
    private readonly MemoryStream payload;
    private readonly BinaryReader reader;

    private BinaryDeserializer(byte[] bytes)
    {
        payload = new MemoryStream(bytes);
        reader = new BinaryReader(payload, Encoding.UTF8);
    }

    public static BinaryDeserializer BeginRecord(Stream stream)
    {
        var length = BitConverter.ToInt32(ReadExactly(stream, 4));
        if (length < 0)
            throw new InvalidDataException($"Bad record length {length}.");
        return new BinaryDeserializer(ReadExactly(stream, length));
    }

    public Guid ReadGuid() => new(reader.ReadBytes(16) is {Length: 16} bytes ? bytes : throw new EndOfStreamException());

    public string? ReadString()
    {
        var length = reader.ReadInt32();
        if (length < 0)
            return null;
        var bytes = reader.ReadBytes(length);
        if (bytes.Length != length)
            throw new EndOfStreamException();
        return Encoding.UTF8.GetString(bytes);
    }

    public long ReadInt64() => reader.ReadInt64();

    public int ReadInt32() => reader.ReadInt32();

    public void VerifyRecord()
    {
        if (payload.Position != payload.Length)
            throw new InvalidDataException($"Record has {payload.Length - payload.Position} unread bytes.");
    }

    private static byte[] ReadExactly(Stream stream, int count)
    {
        var buffer = new byte[count];
        stream.ReadExactly(buffer, 0, count);
        return buffer;
    }
}

public static class HexConverter
{
    public static string ToString(byte[] bytes) => Convert.ToHexString(bytes);
}
