/*
 * Asks for the clients that hold the given API key string.
 */
namespace Portal.ApiKeys
{
    public class SearchClientsByApiKeyRequest
    {
        public string ApiKey { get; set; }
    }
}
