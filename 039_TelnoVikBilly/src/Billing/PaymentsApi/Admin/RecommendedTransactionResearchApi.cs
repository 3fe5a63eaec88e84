/*
 * A suggested transaction amount for an optional bill and money bag.
 */
using System;

namespace TelnoVik.Billy.Billing.PaymentsApi.Admin
{
    public class RecommendedTransactionResearchApi
    {
        public Guid? BillId { get; set; }
        public decimal Amount { get; set; }
        public Guid? MoneyBagId { get; set; }
    }
}
