/*
 * Reads product-code information for a bill from the payments API's invoicing-kba routes. Both
 * methods issue one GET through the base class and differ only in route shape and result type.
 */
using System;
using System.Net;
using System.Threading.Tasks;

using JetBrains.Annotations;

using TelnoVik.Billy.Billing.PaymentsApi.Invoicing;
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;

using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly]
    public class InvoicingBillKbaInfoClient : PaymentsApiClientBase, IInvoicingBillKbaInfoClient
    {
        public InvoicingBillKbaInfoClient(IApiRequestBuilderFactory networkCommandFactory, ISerializer2 serializer,
                                          [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null)
            : base(networkCommandFactory, serializer, log, exceptionFunc)
        {
        }
        
        public async Task<PaymentsApiResult<InvoiceKbaProductCodeInfo>> GetProductCodeAsync(Guid billId)
        {
            // Single-code lookup: the bill id is appended as a path segment after product-code/.
            return await SendGetRequestAsync<InvoiceKbaProductCodeInfo>("payments/invoicing-kba/product-code/" + billId).ConfigureAwait(false);
        }

        public async Task<PaymentsApiResult<InvoiceMultipleKbaProductCodeInfo>> GetProductCodesAsync(Guid billId)
        {
            // Multiple-code lookup: the bill id is interpolated into the billId query parameter
            // instead of the path, and the result type is InvoiceMultipleKbaProductCodeInfo.
            return await SendGetRequestAsync<InvoiceMultipleKbaProductCodeInfo>($"payments/invoicing-kba/kba-codes?billId={billId}").ConfigureAwait(false);
        }
    }
}
