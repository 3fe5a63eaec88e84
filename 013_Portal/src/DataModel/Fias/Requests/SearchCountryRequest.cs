/*
 * A country search by name prefix, fixed at construction, with an optional result limit.
 */
namespace Portal.DataModel.Fias.Requests
{
    public class SearchCountryRequest
    {
        public SearchCountryRequest(string prefix)
        {
            Prefix = prefix;
        }

        public string Prefix { get; }

        public int? Limit { get; set; }
    }
}
