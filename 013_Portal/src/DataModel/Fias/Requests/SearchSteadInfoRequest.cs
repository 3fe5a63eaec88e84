/*
 * A land plot search under a parent object. Limit defaults to 10 and is read-only, and only
 * Division can be set after construction.
 */
using System;
using Portal.DataModel.Fias.Entitites;

namespace Portal.DataModel.Fias.Requests
{
    public class SearchSteadInfoRequest
    {
        public SearchSteadInfoRequest(string prefix, Guid parentFiasId, int limit = 10)
        {
            Prefix = prefix;
            ParentFiasId = parentFiasId;
            Limit = limit;
        }

        public string Prefix { get; }
        public Guid ParentFiasId { get; }
        public int Limit { get; }
        public DivisionType? Division { get; set; }
    }
}
