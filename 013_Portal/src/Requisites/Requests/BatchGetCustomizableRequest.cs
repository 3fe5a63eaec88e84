/*
 * Batch get by ids that adds optional flags for deleted entities and alias handling; the base
 * constructor still rejects null or empty ids.
 */
using System;
using System.Collections.Generic;
using Kontur.Rest.Filter;

namespace Portal.Requisites.Requests
{
    public class BatchGetCustomizableRequest : BatchGetRequest
    {
        public BatchGetCustomizableRequest(IList<Guid> ids, IFilter filter = null, IList<string> fields = null)
            : base(ids, filter, fields)
        {
        }

        public bool? IgnoreDeletedFlag { get; set; }
        public bool? IgnoreAliasHandling { get; set; }
    }
}
