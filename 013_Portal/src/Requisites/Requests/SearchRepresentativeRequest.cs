/*
 * Search for representatives of one entity, built by copying the paging, filter, field and sort
 * settings from an ordinary SearchRequest.
 */
using System;
using Portal.Common;

namespace Portal.Requisites.Requests
{
    public class SearchRepresentativeRequest : SearchRequest
    {
        public SearchRepresentativeRequest(Guid entityId, SearchRequest searchRequest = null,
            bool ignoreDeletedFlag = false)
        {
            EntityId = entityId;
            // The bool parameter is always stored, so IgnoreDeletedFlag is never null right after
            // construction.
            IgnoreDeletedFlag = ignoreDeletedFlag;

            // Without a source request all search settings stay null; Fields and Filter are shared
            // by reference with the source.
            if (searchRequest != null)
            {
                Take = searchRequest.Take;
                Skip = searchRequest.Skip;
                Fields = searchRequest.Fields;
                Filter = searchRequest.Filter;
                SortBy = searchRequest.SortBy;
                SortDirection = searchRequest.SortDirection;
            }
        }

        public Guid EntityId { get; }
        public bool? IgnoreDeletedFlag { get; set; }
    }
}
