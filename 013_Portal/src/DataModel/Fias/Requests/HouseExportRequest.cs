/*
 * Requests a house export for a set of verifiable addresses. The constructor fixes the addresses,
 * schema and division, and only Version can be changed afterwards.
 */
using Portal.DataModel.Fias.Entitites;
using System;

namespace Portal.DataModel.Fias.Requests
{
    public class HouseExportRequest
    {
        public VerifiableStructuredAddress[] AddressItems { get; }

        public FiasSchema Schema { get; }

        public DivisionType Division { get; }

        public DateTime? Version { get; set; }

        public HouseExportRequest(VerifiableStructuredAddress[] addressItems, FiasSchema schema, DivisionType division)
        {
            // The array reference is stored as given, so later edits to its elements are seen by
            // this request.
            AddressItems = addressItems;
            Schema = schema;
            Division = division;
        }
    }
}
