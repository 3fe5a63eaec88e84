/*
 * Pages through payment-bill news for invoicing with one GET per call. It uses a timestamp cursor
 * and a batch size that defaults to 100.
 */
using System;
using System.Net;
using System.Threading.Tasks;

using JetBrains.Annotations;

using TelnoVik.Billy.Billing.PaymentsApi.PaymentBills;
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;

using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly]
    public class PaymentBillNewsApiClient : PaymentsApiClientBase, IPaymentBillNewsApiClient
    {
        public PaymentBillNewsApiClient(IApiRequestBuilderFactory networkCommandFactory, ISerializer2 serializer,
                                        [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null)
            : base(networkCommandFactory, serializer, log, exceptionFunc)
        {
        }

        public async Task<PaymentsApiResult<PaymentBillNewsEnumerationResult>> GetPaymentBillNewsAsync(long exclusiveFromTimestamp, int batchSize = 100)
        {
            string timestampStr = exclusiveFromTimestamp.ToString();
            string batchSizeStr = batchSize.ToString();
            // For example, exclusiveFromTimestamp 0 and batchSize 20 request
            // payments/payment-bills/news/invoicing?exclusiveFromTimestamp=0&batchSize=20, using
            // the text forms built just above.
            return await SendGetRequestAsync<PaymentBillNewsEnumerationResult>("payments/payment-bills/news/invoicing?exclusiveFromTimestamp=" + timestampStr + "&batchSize=" + batchSizeStr).ConfigureAwait(false);
        }
    }
}
