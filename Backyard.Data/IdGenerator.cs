using System.Security.Cryptography;

namespace Backyard.Data;

public static class IdGenerator
{
    private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

    /// <summary>
    /// A random string of Latin letters and digits of the given length.
    /// </summary>
    public static string Generate(int length) => RandomNumberGenerator.GetString(Alphabet, length);
}
