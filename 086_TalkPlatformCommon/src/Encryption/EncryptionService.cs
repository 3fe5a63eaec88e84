/*
 * Turns an object into a URL-safe protected string and back. The object is serialized to JSON, and
 * that text is passed with the configured secret key and a Base64Url encoder or decoder to
 * HidingSecrete.
 */
using Microsoft.AspNetCore.WebUtilities;

using Talk.Platform.Common.Configuration;

using System.Text.Json;

namespace Talk.Platform.Common.Encryption;

public class EncryptionService : IEncryptionService
{
    private readonly SecretConfiguration _secretConfig;

    public EncryptionService(SecretConfiguration secretConfig)
    {
        _secretConfig = secretConfig;
    }

    public string ProtectValue<T>(T obj) where T : class
    {
        var json = JsonSerializer.Serialize(obj);
        return HidingSecrete.EncryptStringToBytes(_secretConfig.SecretKey, json, WebEncoders.Base64UrlEncode);
    }

    public T? UnprotectValue<T>(string protectedData) where T : class
    {
        try
        {
            return JsonSerializer.Deserialize<T>(HidingSecrete.DecryptStringFromBytes(_secretConfig.SecretKey, protectedData, WebEncoders.Base64UrlDecode));
        }
        catch
        {
            // Any exception from decoding, decrypting or deserializing becomes null, so a
            // malformed input looks the same to the caller as a null payload.
            return null;
        }
    }
}
