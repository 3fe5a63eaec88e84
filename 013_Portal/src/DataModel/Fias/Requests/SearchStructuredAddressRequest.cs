/*
 * Requests a structured breakdown of a free-text address. Unlike the full-address search, it
 * offers RemoveAbbreviations and Version but no suggestion or parent options.
 */
using Portal.DataModel.Fias.Entitites;
using System;
using static Portal.DataModel.Fias.Entitites.StructuredAddress;

namespace Portal.DataModel.Fias.Requests
{
    public class SearchStructuredAddressRequest
    {
        public SearchStructuredAddressRequest(string address)
        {
            Address = address;
        }

        public string Address { get; }
        public AddressObjectLevel? MinLevel { get; set; }
        public DivisionType? Division { get; set; }
        public FiasSchema? Schema { get; set; }
        public int? Limit { get; set; }
        public bool? Actual { get; set; }
        public bool? RemoveAbbreviations { get; set; }
        public DateTime? Version { get; set; }
    }
}
