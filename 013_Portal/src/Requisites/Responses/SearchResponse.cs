/*
 * One page of typed search results plus the total match count.
 */
using System.Collections.Generic;

namespace Portal.Requisites.Responses
{
    public class SearchResponse<T>
    {
        public IList<T> FoundItems { get; set; }
        public int TotalCount { get; set; }
    }
}
