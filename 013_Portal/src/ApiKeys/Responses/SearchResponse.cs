/*
 * Wraps one page of search results with a total count that defaults to the number of items.
 */
using System.Collections.Generic;

namespace Portal.ApiKeys.Responses
{
    public class SearchResponse<TEntity>
    {
        public SearchResponse(IList<TEntity> items, int? total = null)
        {
            Items = items;
            // Example: three items with no total give TotalCount 3, while a total of 50 is kept as
            // given. Null items with no total throw here.
            TotalCount = total ?? items.Count;
        }

        internal SearchResponse()
        {
        }

        public static SearchResponse<TEntity> Create(IList<TEntity> items, int? total = null)
        {
           return new SearchResponse<TEntity>(items, total);
        }

        public static SearchResponse<TEntity> Empty()
        {
            return new SearchResponse<TEntity>(new List<TEntity>());
        }

        public IList<TEntity> Items { get; set; }
        public int TotalCount { get; set; }
    }
}
