// Stand-in for GroBuf's ISerializer: typed binary serialization to and from byte arrays.
namespace GroBuf;

public interface ISerializer
{
    byte[] Serialize<T>(T obj);
    byte[] Serialize(Type type, object obj);
    T Deserialize<T>(byte[] data);
    object Deserialize(Type type, byte[] data);
}
