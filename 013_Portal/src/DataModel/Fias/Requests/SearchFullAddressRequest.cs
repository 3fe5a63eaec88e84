/*
 * Search options for a full free-text address. The text is fixed by the constructor, and each
 * other option is nullable, so an unset value can be told apart from false or zero.
 */
using System;
using Portal.DataModel.Fias.Entitites;

namespace Portal.DataModel.Fias.Requests
{
    public class SearchFullAddressRequest
    {
        public SearchFullAddressRequest(string address)
        {
            Address = address;
        }

        public string Address { get; }
        public AddressObjectLevel? MinLevel { get; set; }
        public DivisionType? Division { get; set; }
        public FiasSchema? Schema { get; set; }
        public int? Limit { get; set; }
        public bool? Actual { get; set; }
        public bool? OnlySuggest { get; set; }
        /// <summary>
        /// Marked obsolete in favour of SuggestUnknownLevel, which lists levels as an array instead
        /// of a single yes-or-no flag.
        /// </summary>
        [Obsolete("Please use SuggestUnknownLevel instead.")]
        public bool? SuggestUnknownParts { get; set; }
        public bool? SaveOriginalDivision { get; set; }
        public bool? SearchSteads { get; set; }
        public Guid? ParentFiasId { get; set; }
        public bool? FullAddress { get; set; }
        /// <summary>
        /// This option appears in this request but not in the structural variant.
        /// </summary>
        public bool? NormalizeAbbreviations { get; set; }
        public AddressObjectLevel[] SuggestUnknownLevel { get; set; }
    }
}
