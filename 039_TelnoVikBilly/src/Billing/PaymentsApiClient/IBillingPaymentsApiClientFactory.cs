/*
 * One factory builds the billing client and four other payments clients: invoicing, invoicing KBA
 * info, cash flow and recurrents. Most client kinds get three creation paths: by auth token, by
 * token with a zone, and by explicit base URL. The KBA info client has only the zone path. Each
 * method takes an optional log and an optional function mapping an HTTP status code and a string
 * to an Exception.
 */
using System;
using System.Net;
using JetBrains.Annotations;
using TelnoVik.Billy.Core.UI.ApiClientFoundation;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface IBillingPaymentsApiClientFactory : IApiClientFactory<IBillingPaymentsApiClient>
    {
        /// <summary>
        /// When the static type is this interface, Create(token) or Create(token, log) binds here
        /// rather than to the obsolete inherited Create. This happens because C# drops
        /// base-interface candidates once a method of the derived interface applies.
        /// </summary>
        [NotNull]
        IBillingPaymentsApiClient Create(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null);

        /// <summary>
        /// The inherited CreateInternal takes zone as its third parameter, but this one takes
        /// exceptionFunc third. Pass zone by name to reach this overload with a zone.
        /// </summary>
        [NotNull]
        IBillingPaymentsApiClient CreateInternal(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null);

        [NotNull]
        IBillingPaymentsApiClient Create(string baseUrl, Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null);

        [NotNull]
        IInvoicingPaymentsApiClient CreateForInvoicing(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null);

        [NotNull]
        IInvoicingPaymentsApiClient CreateForInvoicingInternal(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null);

        [NotNull]
        IInvoicingBillKbaInfoClient CreateForInvoicingKbaInfoInternal(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null);

        [NotNull]
        IInvoicingPaymentsApiClient CreateForInvoicing(string baseUrl, Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null);

        [NotNull]
        ICashFlowPaymentsApiClient CreateForCashFlow(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null);

        [NotNull]
        ICashFlowPaymentsApiClient CreateForCashFlowInternal(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null);

        [NotNull]
        ICashFlowPaymentsApiClient CreateForCashFlow(string baseUrl, Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null);

        [NotNull]
        IRecurrentsPaymentsApiClient CreateForRecurrents(string baseUrl, Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null);

        [NotNull]
        IRecurrentsPaymentsApiClient CreateForRecurrents(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null);

        [NotNull]
        IRecurrentsPaymentsApiClient CreateForRecurrentsInternal(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null);
    }
}
