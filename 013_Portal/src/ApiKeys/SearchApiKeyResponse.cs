/*
 * Returns the API key entities that a search matched.
 */
namespace Portal.ApiKeys
{
    public class SearchApiKeyResponse
    {
        public ApiKeyEntity[] Entities { get; set; }
    }
}
