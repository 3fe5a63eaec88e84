using Kontur.Rest.Filter;

namespace Portal.Client.Base.Request.v1_0.Searching
{
    public class SearchRequest
    {
        public IFilter Filter { get; set; }
        public int? Page { get; set; }
        public int? Size { get; set; }
    }
}
