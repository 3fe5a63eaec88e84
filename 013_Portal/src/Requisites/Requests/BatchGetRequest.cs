/*
 * Batch get by GUID ids with an optional filter and field list; all properties are read-only.
 */
using System;
using System.Collections.Generic;
using Kontur.Rest.Filter;

namespace Portal.Requisites.Requests
{
    public class BatchGetRequest
    {
        public BatchGetRequest(IList<Guid> ids, IFilter filter = null, IList<string> fields = null)
        {
            // Null or empty ids throw ArgumentException; the list is stored by reference, so later
            // changes by the caller show through Ids.
            if (ids == null || ids.Count == 0)
                throw new ArgumentException("Ids list cannot be null or empty");

            Ids = ids;
            Filter = filter;
            Fields = fields;
        }

        public IList<Guid> Ids { get; }
        public IFilter Filter { get; }
        public IList<string> Fields { get; }
    }
}
