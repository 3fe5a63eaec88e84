/*
 * Admin research view of a single bill's fiscalization. It holds the bill's identity and amount,
 * the payment, shipment and refund transactions kept in all their states, the OfdCheques, and the
 * payment and shipment events. It also holds a set of decimal totals. The type only carries data:
 * every total is filled in by whoever builds it, and nothing here keeps the totals consistent with
 * the arrays.
 */
using System;

namespace TelnoVik.Billy.Billing.PaymentsApi.Admin
{
    public class FiscalizationBillResearchApi
    {
        /// <summary>
        /// Nullable, unlike most Guid ids in this folder, so readers must handle a research entry
        /// whose bill id is null.
        /// </summary>
        public Guid? BillId { get; set; }
        public BillingSystemDto? BillingSystem { get; set; }
        public string BillNumber { get; set; }
        public decimal BillAmount { get; set; }
        public FiscalizationTransactionResearchApi[] PaymentTransactionsWithAllStates { get; set; }
        public FiscalizationTransactionResearchApi[] ShipmentTransactionsWithAllStates { get; set; }
        public FiscalizationTransactionResearchApi[] RefundTransactionsWithAllStates { get; set; }
        public decimal PaidAmountByKbaPaymentAction { get; set; }
        public decimal ShippedAmountByKbaPaymentAction { get; set; }
        public FiscalizationOfdChequeResearchApi[] OfdCheques { get; set; }
        public bool IsSb { get; set; }
        public decimal FiscalizedPaymentAmount { get; set; }
        public decimal FiscalizedShipmentAmount { get; set; }
        public decimal FiscalizedRefundAmount { get; set; }
        public decimal TotalFiscalizedBalance { get; set; }
        public decimal TotalFullSetAmount { get; set; }
        public FiscalizationPaymentEventResearchApi[] PaymentEvents { get; set; }
        public FiscalizationPaymentEventResearchApi[] ShipmentEvents { get; set; }
        public bool IsFiniteFiscalizationState { get; set; }
        public decimal MissingPaymentFiscalizationAmount { get; set; }
        public decimal MissingRefundFiscalizationAmount { get; set; }
    }
}
