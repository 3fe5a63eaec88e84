/*
 * A batch of free-text addresses to resolve, with optional division, version and model id, all
 * settable.
 */
using System;
using Portal.DataModel.Fias.Entitites;

namespace Portal.DataModel.Fias.Requests
{
    public class ResolveRequest
    {
        public string[] Addresses { get; set; }

        public DivisionType? Division { get; set; }

        public DateTime? Version { get; set; }

        public string ModelId { get; set; }
    }
}
