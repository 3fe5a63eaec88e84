/*
 * Fetches one page of cash-flow transaction news from the payments API with a single GET. Paging
 * uses a timestamp cursor and a batch size, both passed as query parameters.
 */
using System;
using System.Net;
using System.Threading.Tasks;

using JetBrains.Annotations;

using TelnoVik.Billy.Billing.PaymentsApi.CashFlowTransactionNews;
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;

using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly]
    public class CashFlowTransactionTransactionNewsApiClient : PaymentsApiClientBase, ICashFlowTransactionNewsApiClient
    {
        /// <summary>
        /// Hands the request builder, serializer, optional log and optional exception factory
        /// straight to the base class, whose helpers send the request.
        /// </summary>
        public CashFlowTransactionTransactionNewsApiClient(IApiRequestBuilderFactory networkCommandFactory, ISerializer2 serializer,
                                                           [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null)
            : base(networkCommandFactory, serializer, log, exceptionFunc)
        {
        }

        public async Task<PaymentsApiResult<CashFlowTransactionNewsEnumerationResult>> GetCashFlowTransactionNewsAsync(long exclusiveFromTimestamp, int batchSize = 100)
        {
            // Both numbers are converted to text before concatenation. With timestamp 1200 and
            // batchSize 50, the path ends in ?exclusiveFromTimestamp=1200&batchSize=50.
            string timestampStr = exclusiveFromTimestamp.ToString();
            string batchSizeStr = batchSize.ToString();
            return await SendGetRequestAsync<CashFlowTransactionNewsEnumerationResult>("payments/cash-flow-news/transactions?exclusiveFromTimestamp=" + timestampStr + "&batchSize=" + batchSizeStr).ConfigureAwait(false);
        }
    }
}
