/*
 * An amount tied to an optional money bag, bill and NeedFiscalization flag; every key is nullable.
 */
using System;

namespace TelnoVik.Billy.Billing.PaymentsApi.Admin
{
    public class PaymentsByMoneyBagResearchApi
    {
        public decimal Amount { get; set; }
        public Guid? MoneyBagId { get; set; }
        public bool? NeedFiscalization { get; set; }
        public Guid? BillId { get; set; }
    }
}
