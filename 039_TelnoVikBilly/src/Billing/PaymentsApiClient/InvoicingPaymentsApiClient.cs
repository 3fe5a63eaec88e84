/*
 * Creates invoices and reads their state and payment methods through the payments API's invoices
 * routes. The create call is a POST with a body; the two reads are GETs keyed by invoice id.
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
    public class InvoicingPaymentsApiClient : PaymentsApiClientBase, IInvoicingPaymentsApiClient
    {
        public InvoicingPaymentsApiClient(IApiRequestBuilderFactory networkCommandFactory, ISerializer2 serializer,
                                          [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null)
            : base(networkCommandFactory, serializer, log, exceptionFunc)
        {
        }

        public async Task<PaymentsApiResult<InvoiceInfo>> CreateInvoiceAsync(WebInvoice webInvoice)
        {
            // The generic arguments give the result type first and the body type second, so the
            // WebInvoice is sent and an InvoiceInfo is expected back.
            return await SendPostRequestAsync<InvoiceInfo, WebInvoice>("payments/invoices", webInvoice).ConfigureAwait(false);
        }

        public async Task<PaymentsApiResult<InvoiceStateInfo>> GetInvoiceStateInfoAsync(Guid invoiceId)
        {
            // The invoice id alone forms the last path segment.
            return await SendGetRequestAsync<InvoiceStateInfo>("payments/invoices/" + invoiceId).ConfigureAwait(false);
        }

        public async Task<PaymentsApiResult<PaymentMethods>> GetPaymentMethodInfoAsync(Guid invoiceId)
        {
            // Uses the same invoices/{id} prefix as the state lookup, with a /payment-methods
            // suffix.
            return await SendGetRequestAsync<PaymentMethods>("payments/invoices/" + invoiceId + "/payment-methods").ConfigureAwait(false);
        }
    }
}
