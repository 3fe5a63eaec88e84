/*
 * Holds the EncryptedKey bytes, null unless assigned.
 */
namespace Portal.Auth
{
    public class GetTokenByCertResponse
    {
        public byte[] EncryptedKey { get; set; }
    }
}
