/*
 * Client contract for online payment sessions, web bills and payment bill info. The session calls
 * come in blocking and Task-returning pairs with the same arguments, while the web bill and
 * payment bill calls exist only as tasks. Every call wraps its payload in PaymentsApiResult, and
 * every return value is annotated as never null.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using TelnoVik.Billy.Billing.PaymentsApi.OnlinePayments;
using TelnoVik.Billy.Billing.PaymentsApi.PaymentBills;
using TelnoVik.Billy.Billing.PaymentsApi.WebBills;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface IBillingPaymentsApiClient
    {
        [NotNull]
        PaymentsApiResult<OnlinePaymentSessionInfo> CreateOnlinePaymentSession([NotNull] OnlinePaymentSessionForm onlinePaymentSessionForm);

        [NotNull]
        Task<PaymentsApiResult<OnlinePaymentSessionInfo>> CreateOnlinePaymentSessionAsync([NotNull] OnlinePaymentSessionForm onlinePaymentSessionForm);

        [NotNull]
        PaymentsApiResult<OnlinePaymentSessionCreationAccess> CanCreateOnlinePaymentSession(Guid billId);

        [NotNull]
        Task<PaymentsApiResult<OnlinePaymentSessionCreationAccess>> CanCreateOnlinePaymentSessionAsync(Guid billId);

        [NotNull]
        PaymentsApiResult<OnlinePaymentSessionInfo> RefreshPaymentSession(Guid sessionId);

        [NotNull]
        Task<PaymentsApiResult<OnlinePaymentSessionInfo>> RefreshPaymentSessionAsync(Guid sessionId);

        [NotNull]
        PaymentsApiResult<OnlinePaymentSessionInfo> ReadPaymentSession(Guid sessionId);

        [NotNull]
        Task<PaymentsApiResult<OnlinePaymentSessionInfo>> ReadPaymentSessionAsync(Guid sessionId);

        [NotNull]
        PaymentsApiResult<OnlinePaymentSessionInfo> FindBillsPaymentSession(Guid billId);

        [NotNull]
        Task<PaymentsApiResult<OnlinePaymentSessionInfo>> FindBillsPaymentSessionAsync(Guid billId);

        /// <summary>
        /// The transfer type defaults to the WebBillTransferType.Default constant. That default is
        /// copied into each call site, so changing the constant reaches callers only when they are
        /// rebuilt.
        /// </summary>
        [NotNull]
        Task<PaymentsApiResult<string>> CreateWebBillAsync([NotNull] WebBillForm webBillForm, [NotNull] string webBillTransferType = WebBillTransferType.Default);

        /// <summary>
        /// CreateWebBillAsync yields a string, but this call returns the full WebBillInfo.
        /// </summary>
        [NotNull]
        Task<PaymentsApiResult<WebBillInfo>> GetOrCreateWebBillAsync([NotNull] WebBillForm webBillForm, [NotNull] string webBillTransferType = WebBillTransferType.Default);

        [NotNull]
        Task<PaymentsApiResult<WebBillPaymentMethods>> GetWebBillPaymentMethodsAsync(Guid webBillId);

        [NotNull]
        Task<PaymentsApiResult> UpdateWebBillPaymentMethodsAsync(Guid webBillId, [NotNull] WebBillPaymentMethodsForm paymentMethodsForm);

        [NotNull]
        Task<PaymentsApiResult<BillInfo>> FindWebBillAsync([NotNull] string token);

        /// <summary>
        /// The same token lookup as FindWebBillAsync, with an added non-null platform string.
        /// </summary>
        [NotNull]
        Task<PaymentsApiResult<BillInfo>> FindWebBillDtoAsync([NotNull] string token, [NotNull] string platform);

        [NotNull]
        Task<PaymentsApiResult<string>> GetOnlinePaymentSessionUrl([NotNull] WebBillOnlinePaymentSessionForm sessionForm);

        /// <summary>
        /// Two overloads return WebBillInfo, one looked up by bill id and one by token string; a
        /// string argument selects the token form.
        /// </summary>
        [NotNull]
        Task<PaymentsApiResult<WebBillInfo>> FindWebBillInfoAsync(Guid billId);

        [NotNull]
        Task<PaymentsApiResult<WebBillInfo>> FindWebBillInfoAsync([NotNull] string token);

        [NotNull]
        Task<PaymentsApiResult<AppStoreBill>> UpdateBillStateFromAppStore([NotNull] AppStoreBillForm appStoreBillForm);

        [NotNull]
        Task<PaymentsApiResult<PaymentBillInfo>> GetPaymentBillInfoAsync(Guid billId);

        /// <summary>
        /// Takes a non-null array of bill ids and returns an array of infos.
        /// </summary>
        [NotNull]
        Task<PaymentsApiResult<PaymentBillInfo[]>> SelectPaymentBillInfosByBillIdsAsync([NotNull] Guid[] billIds);

        /// <summary>
        /// Takes the same session form as GetOnlinePaymentSessionUrl and also returns a URL string.
        /// </summary>
        [NotNull]
        Task<PaymentsApiResult<string>> GetOnlinePaymentSessionUrlSbpAsync([NotNull] WebBillOnlinePaymentSessionForm sessionForm);
    }
}
