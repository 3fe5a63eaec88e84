using System.Collections.Generic;

namespace Portal.Client.Base.Response.v1_0.Searching
{
    public class SearchResponse
    {
        public int TotalCount { get; set; }
        public int Page { get; set; }
        public List<Dictionary<string, string>> FoundItems { get; set; }
    }
}
