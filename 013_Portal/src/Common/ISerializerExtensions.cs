/*
 * Wraps deserialization so that any exception becomes a false result with item set to default(T),
 * instead of propagating.
 */
using System.IO;

namespace Portal.Common
{
    public static class ISerializerExtensions
    {
        public static bool TryDeserialize<T>(this ISerializer serializer, Stream inputStream, out T item)
        {
            try
            {
                item = serializer.Deserialize<T>(inputStream);
                return true;
            }
            catch (System.Exception)
            {
                item = default(T);
                return false;
            }
        }
    }
}
