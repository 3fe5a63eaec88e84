/*
 * Calls the payments API's payment-method routes. It offers a QR-code lookup and an online-payment
 * switch by bill id, both over GET. It also offers two recurrent-payment operations that POST a
 * body and read back a typed result. Each call is a single request through the base class helpers.
 */
using System;
using System.Net;
using System.Threading.Tasks;

using JetBrains.Annotations;

using TelnoVik.Billy.Billing.PaymentsApi.CashFlow;
using TelnoVik.Billy.Billing.PaymentsApi.Invoicing;
using TelnoVik.Billy.Billing.PaymentsApi.OnlinePayments;
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;

using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly]
    public class PaymentMethodsPaymentsApiClient : PaymentsApiClientBase, IPaymentMethodsPaymentsApiClient
    {
        public PaymentMethodsPaymentsApiClient(IApiRequestBuilderFactory networkCommandFactory, ISerializer2 serializer,
                                               [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null)
            : base(networkCommandFactory, serializer, log, exceptionFunc)
        {
        }

        public async Task<PaymentsApiResult<QrCodeResult>> GetQrCodeByBillIdAsync(Guid billId)
        {
            string billIdStr = billId.ToString();
            // The bill id, already converted to its default Guid text, is sent as the billId query
            // parameter.
            return await SendGetRequestAsync<QrCodeResult>("payments/payment-methods/qr-code?billId=" + billIdStr).ConfigureAwait(false);
        }

        public async Task<PaymentsApiResult<InvoiceInfo>> SetOnlinePaymentForWebBillAsync(Guid billId, PaymentAgent? paymentAgent)
        {
            string billIdStr = billId.ToString();
            // paymentAgent is optional. With a value, its ToString text is appended as a second
            // query parameter. With null, only billId is sent, as in
            // set-online-payment?billId=<id>.
            if (paymentAgent.HasValue)
            {
                return await SendGetRequestAsync<InvoiceInfo>($"payments/payment-methods/set-online-payment?billId={billIdStr}&paymentAgent={paymentAgent.Value}").ConfigureAwait(false);
            }

            return await SendGetRequestAsync<InvoiceInfo>("payments/payment-methods/set-online-payment?billId=" + billIdStr).ConfigureAwait(false);
        }

        public async Task<PaymentsApiResult<InvoiceInfo>> CreatePaymentLinkForRecurrentAsync(RecurrentRootInvoiceInfo recurrentRootInvoiceInfo)
        {
            // Posts the root invoice info and expects InvoiceInfo, the same result type as the
            // online-payment call.
            return await SendPostRequestAsync<InvoiceInfo, RecurrentRootInvoiceInfo>("payments/payment-methods/recurrent/create-payment-link", recurrentRootInvoiceInfo).ConfigureAwait(false);
        }

        public async Task<PaymentsApiResult<RecurrentChargeResult>> ChargePaymentForRecurrentAsync(RecurrentChargeInfo recurrentChargeInfo)
        {
            // Posts the charge info, and the result type is RecurrentChargeResult rather than
            // InvoiceInfo.
            return await SendPostRequestAsync<RecurrentChargeResult, RecurrentChargeInfo>("payments/payment-methods/recurrent/charge-payment", recurrentChargeInfo).ConfigureAwait(false);
        }
    }
}
