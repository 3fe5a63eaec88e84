/*
 * Client for the online payment session, web bill, App Store bill state and payment bill endpoints
 * of the payments service. Each method maps to one call on a send helper from
 * PaymentsApiClientBase. The synchronous methods get their result by calling AwaitResult on the
 * task from their async twin. The async methods return the helper's task directly, without
 * awaiting it. The two web bill creation calls also send a TransferType header.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

using JetBrains.Annotations;

using TelnoVik.Billy.Billing.PaymentsApi.OnlinePayments;
using TelnoVik.Billy.Billing.PaymentsApi.PaymentBills;
using TelnoVik.Billy.Billing.PaymentsApi.WebBills;
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Extensions;
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;

using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [PublicAPI]
    public class BillingPaymentsApiClient : PaymentsApiClientBase, IBillingPaymentsApiClient
    {
        /// <summary>
        /// Log and exception mapper are optional and go to the base unchanged.
        /// </summary>
        public BillingPaymentsApiClient(IApiRequestBuilderFactory networkCommandFactory, ISerializer2 serializer, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
            : base(networkCommandFactory, serializer, log, exceptionFunc)
        {
        }

        public PaymentsApiResult<OnlinePaymentSessionInfo> CreateOnlinePaymentSession(OnlinePaymentSessionForm onlinePaymentSessionForm)
        {
            // This is the synchronous form of CreateOnlinePaymentSessionAsync; the same pairing
            // holds for the next four synchronous methods.
            return CreateOnlinePaymentSessionAsync(onlinePaymentSessionForm).AwaitResult();
        }

        public Task<PaymentsApiResult<OnlinePaymentSessionInfo>> CreateOnlinePaymentSessionAsync(OnlinePaymentSessionForm onlinePaymentSessionForm)
        {
            // The form is passed as the POST body, with OnlinePaymentSessionForm as its declared
            // type.
            return SendPostRequestAsync<OnlinePaymentSessionInfo, OnlinePaymentSessionForm>("onlinepayments/sessions/create", onlinePaymentSessionForm);
        }

        public PaymentsApiResult<OnlinePaymentSessionCreationAccess> CanCreateOnlinePaymentSession(Guid billId)
        {
            return CanCreateOnlinePaymentSessionAsync(billId).AwaitResult();
        }

        public Task<PaymentsApiResult<OnlinePaymentSessionCreationAccess>> CanCreateOnlinePaymentSessionAsync(Guid billId)
        {
            // The bill id is a path segment here, not a query value.
            return SendGetRequestAsync<OnlinePaymentSessionCreationAccess>($"onlinepayments/sessions/cancreate/{billId}");
        }

        public PaymentsApiResult<OnlinePaymentSessionInfo> RefreshPaymentSession(Guid sessionId)
        {
            return RefreshPaymentSessionAsync(sessionId).AwaitResult();
        }

        public Task<PaymentsApiResult<OnlinePaymentSessionInfo>> RefreshPaymentSessionAsync(Guid sessionId)
        {
            // The second type argument fills the body type, but no body value is passed. The
            // session id in the path is the only input.
            return SendPostRequestAsync<OnlinePaymentSessionInfo, object>($"onlinepayments/sessions/{sessionId}/refresh");
        }

        public PaymentsApiResult<OnlinePaymentSessionInfo> ReadPaymentSession(Guid sessionId)
        {
            return ReadPaymentSessionAsync(sessionId).AwaitResult();
        }

        public Task<PaymentsApiResult<OnlinePaymentSessionInfo>> ReadPaymentSessionAsync(Guid sessionId)
        {
            return SendGetRequestAsync<OnlinePaymentSessionInfo>($"onlinepayments/sessions/{sessionId}");
        }

        public PaymentsApiResult<OnlinePaymentSessionInfo> FindBillsPaymentSession(Guid billId)
        {
            return FindBillsPaymentSessionAsync(billId).AwaitResult();
        }

        public Task<PaymentsApiResult<OnlinePaymentSessionInfo>> FindBillsPaymentSessionAsync(Guid billId)
        {
            // Sessions are looked up by bill rather than by session id, so the path carries the
            // extra "bill" segment.
            return SendGetRequestAsync<OnlinePaymentSessionInfo>($"onlinepayments/sessions/bill/{billId}");
        }

        public Task<PaymentsApiResult<string>> CreateWebBillAsync(WebBillForm webBillForm, string webBillTransferType)
        {
            // The header value is the caller's transfer type as given. "webbills/create" returns a
            // plain string result.
            var additionalHeaders = new Dictionary<string, string> { { "TransferType", webBillTransferType } };
            return SendPostRequestAsync<string, WebBillForm>("webbills/create", webBillForm, additionalHeaders);
        }

        public Task<PaymentsApiResult<WebBillInfo>> GetOrCreateWebBillAsync(WebBillForm webBillForm, string webBillTransferType)
        {
            // Capacity 1 matches the single header. Unlike CreateWebBillAsync, this posts to
            // "webbills" and returns a WebBillInfo.
            var additionalHeaders = new Dictionary<string, string>(1) { { "TransferType", webBillTransferType } };
            return SendPostRequestAsync<WebBillInfo, WebBillForm>("webbills", webBillForm, additionalHeaders);
        }

        public Task<PaymentsApiResult> UpdateWebBillPaymentMethodsAsync(Guid webBillId, WebBillPaymentMethodsForm paymentMethodsForm)
        {
            // The payment methods replace those on the bill through a PUT. Only the success or
            // failure result comes back.
            return SendPutRequestAsync($"webbills/{webBillId}/payment-methods", paymentMethodsForm);
        }

        public Task<PaymentsApiResult<WebBillPaymentMethods>> GetWebBillPaymentMethodsAsync(Guid webBillId)
        {
            return SendGetRequestAsync<WebBillPaymentMethods>($"webbills/{webBillId}/payment-methods");
        }

        public Task<PaymentsApiResult<BillInfo>> FindWebBillAsync(string token)
        {
            // The token is appended without escaping, so it must already be usable as one path
            // segment.
            return SendGetRequestAsync<BillInfo>("webbills/" + token);
        }

        public Task<PaymentsApiResult<BillInfo>> FindWebBillDtoAsync(string token, string platform)
        {
            // For token "abc" and platform "web", the path is "webbills/abc?platform=web".
            return SendGetRequestAsync<BillInfo>("webbills/" + token + "?platform=" + platform);
        }

        public Task<PaymentsApiResult<string>> GetOnlinePaymentSessionUrl(WebBillOnlinePaymentSessionForm sessionForm)
        {
            // Unlike the other session methods, the result type is a string, not session info.
            return SendPostRequestAsync<string, WebBillOnlinePaymentSessionForm>("onlinepayments/sessions/webbill/create", sessionForm);
        }

        public Task<PaymentsApiResult<WebBillInfo>> FindWebBillInfoAsync(Guid billId)
        {
            // This overload and the next one share the "webbills/info/" path. Here a Guid fills it
            // in hyphenated form; there a raw token string does.
            return SendGetRequestAsync<WebBillInfo>($"webbills/info/{billId}");
        }

        public Task<PaymentsApiResult<WebBillInfo>> FindWebBillInfoAsync(string token)
        {
            return SendGetRequestAsync<WebBillInfo>("webbills/info/" + token);
        }

        public Task<PaymentsApiResult<AppStoreBill>> UpdateBillStateFromAppStore(AppStoreBillForm appStoreBillForm)
        {
            // The App Store form is posted and the resulting AppStoreBill is returned.
            return SendPostRequestAsync<AppStoreBill, AppStoreBillForm>("appstore/updatebillstate", appStoreBillForm);
        }

        public Task<PaymentsApiResult<PaymentBillInfo>> GetPaymentBillInfoAsync(Guid billId)
        {
            return SendGetRequestAsync<PaymentBillInfo>($"payment-bills/{billId}");
        }

        public Task<PaymentsApiResult<PaymentBillInfo[]>> SelectPaymentBillInfosByBillIdsAsync(Guid[] billIds)
        {
            // Many bills are looked up at once by posting the id array as the body, and an array
            // of infos comes back. An empty array is still sent.
            return SendPostRequestAsync<PaymentBillInfo[], Guid[]>("payment-bills", billIds);
        }

        public Task<PaymentsApiResult<string>> GetOnlinePaymentSessionUrlSbpAsync(WebBillOnlinePaymentSessionForm sessionForm)
        {
            // This takes the same form as GetOnlinePaymentSessionUrl but posts to the "createSbp"
            // endpoint.
            return SendPostRequestAsync<string, WebBillOnlinePaymentSessionForm>("onlinepayments/sessions/webbill/createSbp", sessionForm);
        }
    }
}
