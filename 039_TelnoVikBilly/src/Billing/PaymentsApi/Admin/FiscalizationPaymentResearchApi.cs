/*
 * One payment inside a research event: document date, amount, KbaPaymentId, VendorInn and source,
 * plus flags marking internal moves and refunds.
 */
using System;

namespace TelnoVik.Billy.Billing.PaymentsApi.Admin
{
    public class FiscalizationPaymentResearchApi
    {
        public DateTime DocumentDate { get; set; }
        public decimal Amount { get; set; }
        public string KbaPaymentId { get; set; }
        public string VendorInn { get; set; }
        public bool IsInternalMove { get; set; }
        public bool IsRefund { get; set; }
        public FiscalizationSource Source { get; set; }
    }
}
