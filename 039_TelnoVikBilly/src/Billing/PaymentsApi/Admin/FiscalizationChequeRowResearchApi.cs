/*
 * One cheque row in admin research: row id, description, source price, quantity, row total, a
 * decimal VAT rate, and the pay and payment-object attributes.
 */
namespace TelnoVik.Billy.Billing.PaymentsApi.Admin
{
    public class FiscalizationChequeRowResearchApi
    {
        public decimal TotalRowAmount { get; set; }
        public PayAttributeDto PayAttribute { get; set; }
        public PaymentObjectAttributeDto PaymentObjectAttribute { get; set; }
        public decimal VatRate { get; set; }
        public decimal Quantity { get; set; }
        public decimal SourcePrice { get; set; }
        public string RowId { get; set; }
        public string Description { get; set; }
    }
}
