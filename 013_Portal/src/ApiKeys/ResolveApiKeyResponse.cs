/*
 * Service name and claims found for a resolved API key.
 */
namespace Portal.ApiKeys
{
    public class ResolveApiKeyResponse
    {
        public string ServiceName { get; set; }
        public string[] Claims { get; set; }
    }
}
