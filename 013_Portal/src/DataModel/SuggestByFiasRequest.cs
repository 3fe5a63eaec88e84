/*
 * Suggestion query made of a text prefix, an optional parent FIAS id, the desired address object
 * levels and an optional result limit.
 */
using System;
using Portal.Addresses;
using AddressObjectLevel = Portal.DataModel.Fias.Entitites.AddressObjectLevel;

namespace Portal.DataModel
{
    public class SuggestByFiasRequest : RequestWithVersion
    {
        public string Prefix { get; set; }
        public Guid? ParentFiasId { get; set; }
        public AddressObjectLevel[] DesiredAoLevels { get; set; }
        public int? Limit { get; set; }
    }
}
