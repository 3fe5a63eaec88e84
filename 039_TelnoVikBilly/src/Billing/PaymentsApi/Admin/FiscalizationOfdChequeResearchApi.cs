/*
 * One OfdCheques entry in admin research: its own Id, the TransactionId it is linked to, a request
 * id, amount, date, URL and a PossibleChequeAgent string.
 */
using System;

namespace TelnoVik.Billy.Billing.PaymentsApi.Admin
{
    public class FiscalizationOfdChequeResearchApi
    {
        public Guid TransactionId { get; set; }
        public string Url { get; set; }
        public string PossibleChequeAgent { get; set; }
        public string RequestId { get; set; }
        public decimal Amount { get; set; }
        public DateTime Date { get; set; }
        public Guid Id { get; set; }
    }
}
