/*
 * Recurrent payment operations: create a parent payment link, charge a child, cancel, mark, build
 * page links, and read deal info by id.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using TelnoVik.Billy.Billing.PaymentsApi.Recurrents;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly]
    public interface IRecurrentsPaymentsApiClient
    {
        [NotNull]
        Task<PaymentsApiResult<CreateRecurrentPaymentLinkResponse>> CreateParentAsync(CreateRecurrentPaymentLinkRequest request);

        [NotNull]
        Task<PaymentsApiResult<ChargeRecurrentResponse>> ChargeChildAsync(ChargeRecurrentRequest request);

        /// <summary>
        /// Cancel and mark return the non-generic PaymentsApiResult, so no payload comes back.
        /// </summary>
        [NotNull]
        Task<PaymentsApiResult> CancelAsync(CancelRequest cancelRequest);

        [NotNull]
        Task<PaymentsApiResult> MarkRecurrentAsync(MarkRecurrentRequest markRecurrentRequest);

        /// <summary>
        /// The two page link calls share a response type and differ only in their request type.
        /// </summary>
        [NotNull]
        Task<PaymentsApiResult<RecurrentPageLinkResponse>> CreateRecurrentLinkAsync(RecurrentPageRequest pageRequest);

        [NotNull]
        Task<PaymentsApiResult<RecurrentPageLinkResponse>> CreateRecurrentLinkByAbonentAsync(RecurrentPageByAbonentRequest pageRequest);

        [NotNull]
        Task<PaymentsApiResult<RecurrentInfoResponse>> GetRecurrentDealInfoAsync(Guid recurrentDealId);
    }
}
