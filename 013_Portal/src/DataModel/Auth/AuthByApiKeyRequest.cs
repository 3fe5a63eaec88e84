/*
 * Immutable request that carries an API key, set once through the constructor.
 */
namespace Portal.DataModel.Auth
{
    public class AuthByApiKeyRequest
    {
        public AuthByApiKeyRequest(string apiKey)
        {
            ApiKey = apiKey;
        }


        public string ApiKey { get; }
    }
}
