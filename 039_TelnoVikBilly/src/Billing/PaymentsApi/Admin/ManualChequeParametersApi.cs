/*
 * Immutable parameters for a manual cheque: bill, money bag, amount, document type, pay attribute,
 * a consideration flag and an optional refund transaction id.
 */
using System;

namespace TelnoVik.Billy.Billing.PaymentsApi.Admin
{
    public class ManualChequeParametersApi
    {
        /// <summary>
        /// This constructor is the only way to set the values, because every property is get-only.
        /// Nothing is validated here, so any amount, including zero or a negative one, is stored as
        /// given.
        /// </summary>
        public ManualChequeParametersApi(
            Guid billId,
            Guid moneyBagId,
            decimal amount,
            ChequeDocumentTypeDto chequeDocumentType,
            PayAttributeDto payAttribute,
            bool isConsideration,
            Guid? refundTransactionId)
        {
            BillId = billId;
            MoneyBagId = moneyBagId;
            Amount = amount;
            ChequeDocumentType = chequeDocumentType;
            PayAttribute = payAttribute;
            IsConsideration = isConsideration;
            RefundTransactionId = refundTransactionId;
        }

        public Guid BillId { get; }
        public Guid MoneyBagId { get; }
        public decimal Amount { get; }
        public ChequeDocumentTypeDto ChequeDocumentType { get; }
        public PayAttributeDto PayAttribute { get; }
        public bool IsConsideration { get; }
        public Guid? RefundTransactionId { get; }
    }
}
