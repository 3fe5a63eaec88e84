/*
 * Reads payment bill news from a long position that the caller passes on each call; batchSize
 * defaults to 100.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using TelnoVik.Billy.Billing.PaymentsApi.PaymentBills;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface IPaymentBillNewsApiClient
    {
        [NotNull]
        Task<PaymentsApiResult<PaymentBillNewsEnumerationResult>> GetPaymentBillNewsAsync(long exclusiveFromTimestamp, int batchSize = 100);
    }
}
