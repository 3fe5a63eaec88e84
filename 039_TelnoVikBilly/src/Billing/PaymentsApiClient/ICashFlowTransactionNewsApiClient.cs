/*
 * Reads cash flow transaction news from a long position supplied by the caller, in batches of 100
 * unless batchSize says otherwise.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using TelnoVik.Billy.Billing.PaymentsApi.CashFlowTransactionNews;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface ICashFlowTransactionNewsApiClient
    {
        [NotNull]
        Task<PaymentsApiResult<CashFlowTransactionNewsEnumerationResult>> GetCashFlowTransactionNewsAsync(long exclusiveFromTimestamp, int batchSize = 100);
    }
}
