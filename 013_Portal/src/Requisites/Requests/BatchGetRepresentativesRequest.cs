/*
 * Batch get for representatives by composite id, with an optional filter, field list and deleted
 * flag.
 */
using System;
using System.Collections.Generic;
using Kontur.Rest.Filter;

namespace Portal.Requisites.Requests
{
    public class BatchGetRepresentativesRequest
    {
        public BatchGetRepresentativesRequest(IList<RepresentativeId> ids, IFilter filter = null,
            IList<string> fields = null, bool? ignoreDeletedFlag = null)
        {
            // Rejects a null or empty id list at construction with ArgumentException; the list is
            // then stored as given, not copied.
            if (ids == null || ids.Count == 0)
                throw new ArgumentException("Ids list cannot be null or empty");

            Ids = ids;
            Filter = filter;
            Fields = fields;
            IgnoreDeletedFlag = ignoreDeletedFlag;
        }

        public IList<RepresentativeId> Ids { get; }
        public IFilter Filter { get; }
        public IList<string> Fields { get; }
        public bool? IgnoreDeletedFlag { get; }
    }
}
