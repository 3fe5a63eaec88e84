using Kontur.Rest.Filter;

namespace Portal.Client.Base.Request.v1_0.Searching
{
    /// <summary>
    /// A page of search results: page number, page size and filter, each optional.
    /// </summary>
    public class SearchRequest
    {
        public int? Page { get; set; }

        public int? Size { get; set; }

        public IFilter Filter { get; set; }
    }
}
