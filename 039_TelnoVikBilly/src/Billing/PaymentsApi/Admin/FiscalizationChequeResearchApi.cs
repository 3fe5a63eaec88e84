/*
 * Cheque data for admin research: the document type, its rows, and four decimal totals for the
 * whole, paid, advance-paid and consideration amounts.
 */
namespace TelnoVik.Billy.Billing.PaymentsApi.Admin
{
    public class FiscalizationChequeResearchApi
    {
        public decimal TotalAmount { get; set; }
        public decimal PaidAmount { get; set; }
        public decimal AdvancedPaidAmount { get; set; }
        public ChequeDocumentTypeDto ChequeDocumentType { get; set; }
        public FiscalizationChequeRowResearchApi[] Rows { get; set; }
        public decimal ConsiderationAmount { get; set; }
    }
}
