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
        byte[] array = Encoding.UTF8.GetBytes(text);
        Aes aes2 = Get(key);
        byte[] array2 = aes2.CreateEncryptor().TransformFinalBlock(array, 0, array.Length);
        return encoder(array2);
    }

    public static string DecryptStringFromBytes(string key, string text, Func<string, byte[]> decoder)
    {
        byte[] array = decoder(text);
        Aes aes2 = Get(key);
        byte[] bytes = aes2.CreateDecryptor().TransformFinalBlock(array, 0, array.Length);
        return Encoding.UTF8.GetString(bytes);
    }

    private static Aes Get(string key)
    {
        byte[] array = Convert.FromBase64String(key);
        Aes aes = Aes.Create();

        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.KeySize = KeySize;

        aes.Key = array;
        aes.IV = array;
        return aes;
    }
}
