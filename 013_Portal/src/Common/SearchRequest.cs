/*
 * General search request: paging by skip and take, a filter, the fields to return, and a sort
 * field with a direction.
 */
using System.Collections.Generic;
using Kontur.Rest.Filter;

namespace Portal.Common
{
    public class SearchRequest
    {
        public int? Skip { get; set; }
        public int? Take { get; set; }
        public IFilter Filter { get; set; }
        public List<string> Fields { get; set; }
        public string SortBy { get; set; }
        public SortDirection? SortDirection { get; set; }
    }
}
