/*
 * Generic result holding the found items and an overall TotalCount.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus
{
    public class SearchResponse<T>
    {
        public IList<T> FoundItems { get; set; }

        public int TotalCount { get; set; }
    }
}
