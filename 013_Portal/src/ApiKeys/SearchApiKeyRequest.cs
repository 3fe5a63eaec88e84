/*
 * Searches API keys with a single filter expression.
 */
using Kontur.Rest.Filter;

namespace Portal.ApiKeys
{
    public class SearchApiKeyRequest
    {
        public IFilter Filter { get; set; }
    }
}
