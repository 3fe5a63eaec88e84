/*
 * Hashes strings, bytes or objects with SHA-256 unless another HashAlgorithm is passed, encoding
 * strings as UTF-8 and returning raw bytes, Base64 or lowercase hex.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Talk.Platform.Common.Extensions;

public static class HashExtensions
{
    public static string ToHashString(this string str) => ToHashString(Encoding.UTF8.GetBytes(str));
    public static byte[] ToHash(this string str) => ToHash(Encoding.UTF8.GetBytes(str));

    /// <summary>
    /// A SHA-256 digest is 32 bytes, which gives a 44-character Base64 string or 64 hex characters
    /// from ToHashHexString.
    /// </summary>
    public static string ToHashString(this byte[] data) => Convert.ToBase64String(data.ToHash());

    public static string ToHashHexString(this byte[] data) => Convert.ToHexString(data.ToHash()).ToLower();

    public static byte[] ToHash(this byte[] data)
    {
        using var hash = SHA256.Create();
        return ToHash(data, hash);
    }

    public static string ToHashString(this string str, HashAlgorithm hash) =>
        ToHashString(Encoding.UTF8.GetBytes(str), hash);

    public static string ToHashString(this byte[] data, HashAlgorithm hash) =>
        Convert.ToBase64String(ToHash(data, hash));

    /// <summary>
    /// The caller's HashAlgorithm is not disposed here.
    /// </summary>
    public static byte[] ToHash(this byte[] data, HashAlgorithm hash) =>
        hash.ComputeHash(data);

    /// <summary>
    /// Hashes the object's JSON serialization with default options, so two objects hash equally
    /// only when their JSON text is identical.
    /// </summary>
    public static string ToHashString(this object obj) => JsonSerializer.Serialize(obj).ToHashString();
}
