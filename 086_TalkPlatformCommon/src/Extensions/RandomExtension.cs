/*
 * Builds random strings of lowercase ASCII letters or decimal digits, picking each character
 * uniformly with the cryptographic RandomNumberGenerator.
 */
using System.Security.Cryptography;

namespace Talk.Platform.Common.Extensions;

public static class RandomExtension
{
    private const string Chars = "abcdefghijklmnopqrstuvwxyz";
    private const string Numbers = "0123456789";

    public static string GenerateRandomString(int length)
    {
        // A length of zero yields an empty string, and a negative length throws when the array is
        // allocated.
        var chars = new char[length];

        for (var i = 0; i < length; i++)
        {
            chars[i] = Chars[RandomNumberGenerator.GetInt32(Chars.Length)];
        }

        return new string(chars);
    }

    public static string GenerateNumber(int numberLength)
    {
        // Each digit is drawn independently, so the result may start with zero, e.g. "0427".
        var chars = new char[numberLength];

        for (var i = 0; i < numberLength; i++)
        {
            chars[i] = Numbers[RandomNumberGenerator.GetInt32(Numbers.Length)];
        }

        return new string(chars);
    }
}
