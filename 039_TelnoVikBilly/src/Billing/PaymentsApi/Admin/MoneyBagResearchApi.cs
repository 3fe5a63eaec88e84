/*
 * One money bag in admin research: its id, KbaPaymentId, VendorInn, optional OnlineSessionId and
 * NeedFiscalization flag, Incoming and Spent amounts, and its payment and refund transactions.
 */
using System;

namespace TelnoVik.Billy.Billing.PaymentsApi.Admin
{
    public class MoneyBagResearchApi
    {
        public Guid MoneyBagId { get; set; }
        public string KbaPaymentId { get; set; }
        public string VendorInn { get; set; }
        public Guid? OnlineSessionId { get; set; }
        public bool NeedFiscalization { get; set; }

        public decimal Incoming { get; set; }
        public FiscalizationTransactionResearchApi[] PaymentTransactions { get; set; }
        public FiscalizationTransactionResearchApi[] RefundTransactions { get; set; }
        public decimal Spent { get; set; }
    }
}
