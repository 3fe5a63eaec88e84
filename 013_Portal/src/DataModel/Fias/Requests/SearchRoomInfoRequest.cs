/*
 * A room search under a parent object. Prefix, parent id and limit are read-only, and limit
 * defaults to 10 when it is omitted.
 */
using System;
using Portal.DataModel.Fias.Entitites;

namespace Portal.DataModel.Fias.Requests
{
    public class SearchRoomInfoRequest
    {
        public SearchRoomInfoRequest(string prefix, Guid parentFiasId, int limit = 10)
        {
            Prefix = prefix;
            ParentFiasId = parentFiasId;
            // Limit is a plain int, so zero or negative values are stored unchanged.
            Limit = limit;
        }

        public string Prefix { get; }
        public Guid ParentFiasId { get; }
        public int Limit { get; }
        public bool? SuggestUnknownParts { get; set; }
    }
}
