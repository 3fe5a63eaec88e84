/*
 * Wraps the cash-flow routes of the payments API. Each method builds a relative path, appending
 * any identifiers or paging values, and passes it to the GET, POST or DELETE helpers inherited
 * from PaymentsApiClientBase. It then awaits the typed result without resuming on the caller's
 * synchronization context.
 */
using System;
using System.Net;
using System.Threading.Tasks;

using JetBrains.Annotations;

using TelnoVik.Billy.Billing.PaymentsApi.CashFlow;
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;

using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly]
    public class CashFlowPaymentsApiClient : PaymentsApiClientBase, ICashFlowPaymentsApiClient
    {
        public CashFlowPaymentsApiClient(IApiRequestBuilderFactory networkCommandFactory, ISerializer2 serializer,
                                         [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null)
            : base(networkCommandFactory, serializer, log, exceptionFunc)
        {
        }

        /// <summary>
        /// Posts the transaction as the request body. The result is the non-generic
        /// PaymentsApiResult, so no typed payload comes back, unlike the GET methods.
        /// </summary>
        public async Task<PaymentsApiResult> CreateOrUpdateAsync(CashFlowTransaction invoice)
        {
            return await SendPostRequestAsync("payments/cash-flow/transactions", invoice).ConfigureAwait(false);
        }

        /// <summary>
        /// The id becomes the last path segment in the Guid's default hyphenated text form.
        /// </summary>
        public async Task<PaymentsApiResult> DeleteAsync(Guid cashFlowTransactionId)
        {
            return await SendDeleteRequestAsync("payments/cash-flow/transactions/" + cashFlowTransactionId).ConfigureAwait(false);
        }

        /// <summary>
        /// With exclusiveFromTimestamp 500 and the default batchSize, the path is
        /// payments/cash-flow/balances?exclusiveFromTimestamp=500&amp;batchSize=100.
        /// </summary>
        public async Task<PaymentsApiResult<CashFlowBalanceEnumerationResult>> GetCashFlowBalanceNewsAsync(long exclusiveFromTimestamp, int batchSize = 100)
        {
            return await SendGetRequestAsync<CashFlowBalanceEnumerationResult>("payments/cash-flow/balances?exclusiveFromTimestamp=" + exclusiveFromTimestamp + "&batchSize=" + batchSize).ConfigureAwait(false);
        }

        /// <summary>
        /// Filters by bill through the billId query parameter rather than a path segment.
        /// </summary>
        public async Task<PaymentsApiResult<CashFlowTransactionsInfo>> GetCashFlowTransactionsByBillIdAsync(Guid billId)
        {
            return await SendGetRequestAsync<CashFlowTransactionsInfo>("payments/cash-flow/transactions?billId=" + billId).ConfigureAwait(false);
        }
    }
}
