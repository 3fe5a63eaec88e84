/*
 * Wraps the admin endpoints of the payments service. Every method builds a relative path with the
 * bill or transaction id in the query string and passes it to a send helper inherited from
 * PaymentsApiClientBase. It then awaits that helper with ConfigureAwait(false) and returns the
 * PaymentsApiResult it produces. Guids are interpolated in their default hyphenated form.
 */
using System;
using System.Net;
using System.Threading.Tasks;

using JetBrains.Annotations;

using TelnoVik.Billy.Billing.PaymentsApi.Admin;
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;

using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [PublicAPI]
    public class AdminPaymentsApiClient : PaymentsApiClientBase, IAdminPaymentsApiClient
    {
        /// <summary>
        /// The network command factory, serializer, optional log and optional exception mapper all
        /// go to the base unchanged. This class keeps no state of its own.
        /// </summary>
        public AdminPaymentsApiClient(IApiRequestBuilderFactory networkCommandFactory, ISerializer2 serializer, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
            : base(networkCommandFactory, serializer, log, exceptionFunc)
        {
        }

        public async Task<PaymentsApiResult<FiscalizationResearchResultApi>> GetFiscalizationResearch(Guid billId)
        {
            // The same "admin/fiscalizations" path is read here with GET and written by
            // SendManualCheque with POST. The HTTP method picks the operation.
            return await SendGetRequestAsync<FiscalizationResearchResultApi>($"admin/fiscalizations?billId={billId}")
                       .ConfigureAwait(false);
        }

        public async Task<PaymentsApiResult> DeleteFailedTransactionAsync(Guid billId)
        {
            return await SendDeleteRequestAsync($"admin/failedFiscalizations?billId={billId}")
                       .ConfigureAwait(false);
        }

        /// <summary>
        /// No body is passed, so the transaction id travels only in the query string.
        /// </summary>
        public async Task<PaymentsApiResult> CompleteSbFiscalization(Guid transactionId)
        {
            return await SendPostRequestAsync<PaymentsApiResult>($"admin/completeSb?transactionId={transactionId}").ConfigureAwait(false);
        }

        /// <summary>
        /// The bool is interpolated by its ToString, so the query reads "writeMode=True" or
        /// "writeMode=False".
        /// </summary>
        public async Task<PaymentsApiResult<ManualChequeResultApi>> SendManualCheque(ManualChequeParametersApi manualChequeParameters, bool writeMode)
        {
            return await SendPostRequestAsync<ManualChequeResultApi, ManualChequeParametersApi>($"admin/fiscalizations?writeMode={writeMode}", manualChequeParameters)
                       .ConfigureAwait(false);
        }

        /// <summary>
        /// The bill id goes in the query, while the comment text and the optional editor id go in
        /// the PUT body. A null portalUserId is kept as null in that body.
        /// </summary>
        public async Task<PaymentsApiResult> SetCommentAsync(Guid billId, string content, Guid? portalUserId)
        {
            return await SendPutRequestAsync($"admin/fiscalizations/comments?billId={billId}",
                       new UpdateFiscalizationUserCommentApi
                       {
                           EditorPortalUserId = portalUserId,
                           Content = content
                       })
                       .ConfigureAwait(false);
        }

        public async Task<PaymentsApiResult> ForceSendToKbaAsync(Guid billId)
        {
            // Like CompleteSbFiscalization, this sends a POST with no body.
            return await SendPostRequestAsync<PaymentsApiResult>($"admin/forceSendToKba?billId={billId}").ConfigureAwait(false);
        }
    }
}
