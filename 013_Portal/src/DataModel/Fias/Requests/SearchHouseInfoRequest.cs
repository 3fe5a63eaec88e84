/*
 * A house search under a known parent. The prefix and the parent FIAS id are both required by the
 * constructor and are read-only afterwards.
 */
using Portal.DataModel.Fias.Entitites;
using System;

namespace Portal.DataModel.Fias.Requests
{
    public class SearchHouseInfoRequest
    {
        public SearchHouseInfoRequest(string prefix, Guid parentFiasId)
        {
            Prefix = prefix;
            ParentFiasId = parentFiasId;
        }

        public string Prefix { get; }
        public Guid ParentFiasId { get; }
        public DivisionType? Division { get; set; }

        /// <summary>
        /// The attribute marks Schema as ignored, so setting it does not change the request's
        /// effect.
        /// </summary>
        [Obsolete("This property is ignored and does nothing")]
        public FiasSchema? Schema { get; set; }

        public int? Limit { get; set; }

        public bool? SuggestUnknownParts { get; set; }

        public DateTime? Version { get; set; }
    }
}
