/*
 * Admin operations on bills and transactions over the payments API. Each returns a task with a
 * PaymentsApiResult, which is generic only where data comes back.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using TelnoVik.Billy.Billing.PaymentsApi.Admin;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface IAdminPaymentsApiClient
    {
        [NotNull]
        Task<PaymentsApiResult<FiscalizationResearchResultApi>> GetFiscalizationResearch(Guid billId);

        [NotNull]
        Task<PaymentsApiResult> DeleteFailedTransactionAsync(Guid billId);

        [NotNull]
        Task<PaymentsApiResult> CompleteSbFiscalization(Guid transactionId);

        /// <summary>
        /// writeMode is a bare flag passed alongside the cheque parameters.
        /// </summary>
        [NotNull]
        Task<PaymentsApiResult<ManualChequeResultApi>> SendManualCheque(ManualChequeParametersApi manualChequeParameters, bool writeMode);

        /// <summary>
        /// The annotations require content to be non-null, while portalUserId may be null.
        /// </summary>
        [NotNull]
        Task<PaymentsApiResult> SetCommentAsync(Guid billId, [NotNull] string content, Guid? portalUserId);

        [NotNull]
        Task<PaymentsApiResult> ForceSendToKbaAsync(Guid billId);
    }
}
