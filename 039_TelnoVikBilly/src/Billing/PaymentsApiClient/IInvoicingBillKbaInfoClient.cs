/*
 * Looks up KBA product codes for a bill by bill id, returning either a single code result or a
 * multiple-code result.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using TelnoVik.Billy.Billing.PaymentsApi.Invoicing;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface IInvoicingBillKbaInfoClient
    {
        [NotNull]
        Task<PaymentsApiResult<InvoiceKbaProductCodeInfo>> GetProductCodeAsync(Guid billId);

        [NotNull]
        Task<PaymentsApiResult<InvoiceMultipleKbaProductCodeInfo>> GetProductCodesAsync(Guid billId);
    }
}
