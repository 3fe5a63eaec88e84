/*
 * Creates invoices from a non-null web invoice and reads an invoice's state and payment methods by
 * its id. Each result is wrapped in PaymentsApiResult.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using TelnoVik.Billy.Billing.PaymentsApi.Invoicing;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface IInvoicingPaymentsApiClient
    {
        [NotNull]
        Task<PaymentsApiResult<InvoiceInfo>> CreateInvoiceAsync([NotNull] WebInvoice webInvoice);

        [NotNull]
        Task<PaymentsApiResult<InvoiceStateInfo>> GetInvoiceStateInfoAsync(Guid invoiceId);

        [NotNull]
        Task<PaymentsApiResult<PaymentMethods>> GetPaymentMethodInfoAsync(Guid invoiceId);
    }
}
