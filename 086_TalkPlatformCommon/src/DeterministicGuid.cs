/*
 * Builds name-based GUIDs in the RFC 4122 style, so the same namespace, name and version give the
 * same GUID. The namespace bytes are put into big-endian order and joined with the name bytes. The
 * result is hashed with MD5 for version 3 or SHA-1 for version 5. The first 16 hash bytes get the
 * version and variant bits and are converted back to the byte order that Guid uses.
 */
using System.Security.Cryptography;
using System.Text;

namespace Talk.Platform.Common;

public static class DeterministicGuid
{
    public static Guid Create(Guid namespaceId, string name, int version)
    {
        if (name == null) throw new ArgumentNullException("name");
        return Create(namespaceId, Encoding.UTF8.GetBytes(name), version);
    }

    public static Guid Create(Guid namespaceId, byte[] nameBytes, int version)
    {
        if (version != 3 && version != 5)
            throw new ArgumentOutOfRangeException("version", "version must be either 3 or 5.");

        byte[] namespaceBytes = namespaceId.ToByteArray();
        // ToByteArray stores the first three GUID fields little-endian; swapping gives the
        // big-endian order the RFC hashes.
        SwapByteOrder(namespaceBytes);
        byte[] data = namespaceBytes.Concat(nameBytes).ToArray();

        byte[] hash;
        using (var algorithm = version == 3 ? (HashAlgorithm)MD5.Create() : SHA1.Create())
            hash = algorithm.ComputeHash(data);

        byte[] newGuid = new byte[16];
        Array.Copy(hash, 0, newGuid, 0, 16);

        // The high nibble of byte 6 carries the version, so for version 5 the byte becomes 0x5?.
        newGuid[6] = (byte)((newGuid[6] & 0x0F) | (version << 4));
        // Sets the top two bits of byte 8 to 10, the RFC variant.
        newGuid[8] = (byte)((newGuid[8] & 0x3F) | 0x80);

        // The constructor reads the first three fields little-endian again, so they are swapped
        // back.
        SwapByteOrder(newGuid);
        return new Guid(newGuid);
    }

    internal static void SwapByteOrder(byte[] guid)
    {
        SwapBytes(guid, 0, 3);
        SwapBytes(guid, 1, 2);
        SwapBytes(guid, 4, 5);
        SwapBytes(guid, 6, 7);
    }

    private static void SwapBytes(byte[] guid, int left, int right)
    {
        byte temp = guid[left];
        guid[left] = guid[right];
        guid[right] = temp;
    }
}
