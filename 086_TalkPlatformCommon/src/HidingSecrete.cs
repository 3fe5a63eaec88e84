/*
 * Encrypts and decrypts UTF-8 strings with AES in CBC mode with PKCS7 padding. The ciphertext is
 * carried as Base64 by default, or as text from a supplied encoder and decoder. The key arrives as
 * Base64, and Get builds a new Aes for each call.
 */
using System.Security.Cryptography;
using System.Text;

namespace Talk.Platform.Common;

public static class HidingSecrete
{
    private const int KeySize = 128;

    public static string EncryptStringToBytes(string key, string text)
    {
        return EncryptStringToBytes(key, text, Convert.ToBase64String);
    }

    public static string DecryptStringFromBytes(string key, string text)
    {
        return DecryptStringFromBytes(key, text, Convert.FromBase64String);
    }

    public static string EncryptStringToBytes(string key, string text, Func<byte[], string> encoder)
    {
        byte[] textBytes = Encoding.UTF8.GetBytes(text);
        Aes aes = Get(key);
        byte[] encrypted = aes.CreateEncryptor().TransformFinalBlock(textBytes, 0, textBytes.Length);
        return encoder(encrypted);
    }

    public static string DecryptStringFromBytes(string key, string text, Func<string, byte[]> decoder)
    {
        byte[] encrypted = decoder(text);
        Aes aes = Get(key);
        byte[] bytes = aes.CreateDecryptor().TransformFinalBlock(encrypted, 0, encrypted.Length);
        return Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// Only a key that decodes to 16 bytes works, because the same bytes also become the IV, which
    /// must be one 16-byte block.
    /// </summary>
    private static Aes Get(string key)
    {
        byte[] keyBytes = Convert.FromBase64String(key);
        Aes aes = Aes.Create();

        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.KeySize = KeySize;

        aes.Key = keyBytes;
        aes.IV = keyBytes;
        return aes;
    }
}
