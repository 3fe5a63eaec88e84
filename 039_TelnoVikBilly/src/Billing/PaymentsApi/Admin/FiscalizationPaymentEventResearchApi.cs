/*
 * The payments seen at one operation date, with Total kept as a separate stored value.
 */
using System;

namespace TelnoVik.Billy.Billing.PaymentsApi.Admin
{
    public class FiscalizationPaymentEventResearchApi
    {
        public DateTime OperationDate { get; set; }
        public decimal Total { get; set; }
        public FiscalizationPaymentResearchApi[] Payments { get; set; }
    }
}
