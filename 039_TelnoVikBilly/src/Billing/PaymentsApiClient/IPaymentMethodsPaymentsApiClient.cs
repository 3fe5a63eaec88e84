/*
 * Payment method operations on bills: QR code lookup, switching a web bill to online payment, and
 * creating and charging recurrent payments.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using TelnoVik.Billy.Billing.PaymentsApi.CashFlow;
using TelnoVik.Billy.Billing.PaymentsApi.Invoicing;
using TelnoVik.Billy.Billing.PaymentsApi.OnlinePayments;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface IPaymentMethodsPaymentsApiClient
    {
        [NotNull]
        Task<PaymentsApiResult<QrCodeResult>> GetQrCodeByBillIdAsync(Guid billId);

        /// <summary>
        /// paymentAgent is nullable and carries no annotation, so null is an accepted argument
        /// value.
        /// </summary>
        [NotNull]
        Task<PaymentsApiResult<InvoiceInfo>> SetOnlinePaymentForWebBillAsync(Guid billId, PaymentAgent? paymentAgent);

        /// <summary>
        /// Returns the same InvoiceInfo type as SetOnlinePaymentForWebBillAsync.
        /// </summary>
        [NotNull]
        Task<PaymentsApiResult<InvoiceInfo>> CreatePaymentLinkForRecurrentAsync([NotNull] RecurrentRootInvoiceInfo recurrentRootInvoiceInfo);

        [NotNull]
        Task<PaymentsApiResult<RecurrentChargeResult>> ChargePaymentForRecurrentAsync([NotNull] RecurrentChargeInfo recurrentChargeInfo);
    }
}
