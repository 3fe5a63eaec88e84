/*
 * Offers the same options as the free-text full search, except NormalizeAbbreviations. The address
 * is given already split into parts as a SearchStructuralAddress and is fixed by the constructor.
 */
using Portal.DataModel.Fias.Entitites;
using System;

namespace Portal.DataModel.Fias.Requests
{
    public class SearchStructuralFullAddressRequest
    {
        public SearchStructuralFullAddressRequest(SearchStructuralAddress address)
        {
            Address = address;
        }

        public SearchStructuralAddress Address { get; }
        public AddressObjectLevel? MinLevel { get; set; }
        public DivisionType? Division { get; set; }
        public FiasSchema? Schema { get; set; }
        public int? Limit { get; set; }
        public bool? Actual { get; set; }
        public bool? OnlySuggest { get; set; }
        [Obsolete("Please use SuggestUnknownLevel instead.")]
        public bool? SuggestUnknownParts { get; set; }
        public bool? SaveOriginalDivision { get; set; }
        public bool? SearchSteads { get; set; }
        public Guid? ParentFiasId { get; set; }
        public bool? FullAddress { get; set; }
        /// <summary>
        /// This option supersedes the obsolete flag above. Both can be set at once, and nothing
        /// here keeps them consistent.
        /// </summary>
        public AddressObjectLevel[] SuggestUnknownLevel { get; set; }
    }
}
