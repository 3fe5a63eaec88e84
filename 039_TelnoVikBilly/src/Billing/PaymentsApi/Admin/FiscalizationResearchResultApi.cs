/*
 * Top-level result of fiscalization research for one BillId. It reports an IsOk flag with
 * Descriptions or an Error, the researched Bill, related Bills and MoneyBags, and missing payment
 * and refund amounts given both as totals and as current figures. It also lists payment actions
 * per money bag and recommended transactions.
 */
using System;

namespace TelnoVik.Billy.Billing.PaymentsApi.Admin
{
    public class FiscalizationResearchResultApi
    {
        /// <summary>
        /// Only Bills, MoneyBags and Descriptions start as empty arrays. PaymentActionsByMoneyBags,
        /// RecommendedTransactions, Bill and Error stay null until they are set.
        /// </summary>
        public FiscalizationResearchResultApi()
        {
            Bills = Array.Empty<FiscalizationBillResearchApi>();
            MoneyBags = Array.Empty<MoneyBagResearchApi>();
            Descriptions = Array.Empty<string>();
        }

        public Guid BillId { get; set; }
        public bool IsOk { get; set; }
        public string[] Descriptions { get; set; }
        public MoneyBagResearchApi[] MoneyBags { get; set; }
        public FiscalizationBillResearchApi[] Bills { get; set; }
        public string Error { get; set; }
        public FiscalizationBillResearchApi Bill { get; set; }
        public bool IsFiniteFiscalizationState { get; set; }
        public decimal TotalMissingPaymentFiscalizationAmount { get; set; }
        public decimal TotalMissingRefundFiscalizationAmount { get; set; }
        public decimal CurrentMissingPaymentFiscalizationAmount { get; set; }
        public decimal CurrentMissingRefundFiscalizationAmount { get; set; }
        public PaymentsByMoneyBagResearchApi[] PaymentActionsByMoneyBags { get; set; }
        public RecommendedTransactionResearchApi[] RecommendedTransactions { get; set; }
    }
}
