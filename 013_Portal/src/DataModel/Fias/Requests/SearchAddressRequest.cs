/*
 * A prefix search for address objects. The prefix is fixed by the constructor, and every other
 * filter is nullable, so an unset filter can be told apart from false or zero.
 */
using Portal.DataModel.Fias.Entitites;
using System;

namespace Portal.DataModel.Fias.Requests
{
    public class SearchAddressRequest
    {
        public SearchAddressRequest(string prefix)
        {
            Prefix = prefix;
        }

        public string Prefix { get; }

        public Guid? ParentFiasId { get; set; }

        /// <summary>
        /// An array lets several levels be requested at once; null leaves the level filter unset.
        /// </summary>
        public AddressObjectLevel[] Level { get; set; }

        public DivisionType? Division { get; set; }

        public bool? FullAddress { get; set; }

        public bool? DirectParent { get; set; }

        public int? Limit { get; set; }

        public bool? Actual { get; set; }

        public DateTime? Version { get; set; }
    }
}
