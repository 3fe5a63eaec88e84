/*
 * A batch structural search in which all items share one division, version and schema. Division is
 * not nullable, so it holds the enum's zero value if never set.
 */
using Portal.DataModel.Fias.Entities;
using Portal.DataModel.Fias.Entitites;
using System;
using System.Collections.Generic;

namespace Portal.DataModel.Fias.Requests
{
    public class SearchStructuralAddressesBatchRequest
    {
        public List<StructuralBatchItem> Addresses { get; set; }
        public DivisionType Division { get; set; }
        public DateTime? Version { get; set; }
        public FiasSchema? Schema { get; set; }
    }
}
