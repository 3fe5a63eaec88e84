/*
 * Looks up addresses by postal code. Code is a non-nullable int, while division, actuality, limit
 * and version are optional.
 */
using Portal.DataModel.Fias.Entitites;
using System;

namespace Portal.DataModel.Fias.Requests
{
    public class SearchAddressesByZipCode
    {
        public int Code { get; set; }
        public DivisionType? Division { get; set; }
        public bool? Actual { get; set; }
        public int? Limit { get; set; }
        public DateTime? Version { get; set; }
    }
}
