/*
 * One fiscalization transaction in admin research: id, optional BillId, amount, timestamp,
 * KbaPaymentId, VendorInn, contract states as one string, Error and WasSent flags, and a Cheque
 * that is null until assigned.
 */
using System;

namespace TelnoVik.Billy.Billing.PaymentsApi.Admin
{
    public class FiscalizationTransactionResearchApi
    {
        public bool Error { get; set; }
        public bool WasSent { get; set; }
        public decimal Amount { get; set; }
        public Guid Id { get; set; }
        public Guid? BillId { get; set; }
        public string ContractStates { get; set; }
        public string KbaPaymentId { get; set; }
        public string VendorInn { get; set; }
        public DateTime Timestamp { get; set; }

        public FiscalizationChequeResearchApi Cheque { get; set; }
    }
}
