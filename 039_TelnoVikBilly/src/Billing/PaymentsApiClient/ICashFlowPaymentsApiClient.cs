/*
 * Writes, deletes and reads cash flow transactions through the payments API.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using TelnoVik.Billy.Billing.PaymentsApi.CashFlow;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface ICashFlowPaymentsApiClient
    {
        [NotNull]
        Task<PaymentsApiResult> CreateOrUpdateAsync([NotNull] CashFlowTransaction invoice);

        [NotNull]
        Task<PaymentsApiResult> DeleteAsync(Guid cashFlowTransactionId);

        /// <summary>
        /// Reads balance news from a long position in batches of 100 by default. The interface
        /// keeps no position, so each call must pass it.
        /// </summary>
        [NotNull]
        Task<PaymentsApiResult<CashFlowBalanceEnumerationResult>> GetCashFlowBalanceNewsAsync(long exclusiveFromTimestamp, int batchSize = 100);

        [NotNull]
        Task<PaymentsApiResult<CashFlowTransactionsInfo>> GetCashFlowTransactionsByBillIdAsync(Guid billId);
    }
}
