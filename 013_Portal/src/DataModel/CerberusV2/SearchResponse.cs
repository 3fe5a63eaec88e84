/*
 * Generic page of found items alongside a total count.
 */
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
    public class SearchResponse<T>
    {
        public IList<T> FoundItems { get; set; }

        public int TotalCount { get; set; }
    }
}
