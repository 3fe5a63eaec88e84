/*
 * Returns the newly created API key as a string.
 */
namespace Portal.ApiKeys
{
    public class CreatedApiKeyResponse
    {
        public string ApiKey { get; set; }
    }
}
