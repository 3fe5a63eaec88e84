/*
 * Client information extended with the client's API keys.
 */
namespace Portal.ApiKeys
{
    public class ClientDto : ClientInfo
    {
        public ApiKeyDto[] ApiKeys { get; set; }
    }
}
