/*
 * Creates cash flow transaction news clients by auth token, by token and zone, or by base URL, on
 * top of the generic factory methods it inherits.
 */
using System;
using System.Net;
using JetBrains.Annotations;
using TelnoVik.Billy.Core.UI.ApiClientFoundation;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface IBillingPaymentsCashFlowNewsApiClientFactory : IApiClientFactory<ICashFlowTransactionNewsApiClient>
    {
        /// <summary>
        /// Takes the optional exceptionFunc that the inherited Create lacks; log and exceptionFunc
        /// both default to null.
        /// </summary>
        [NotNull]
        ICashFlowTransactionNewsApiClient Create(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null);

        [NotNull]
        ICashFlowTransactionNewsApiClient CreateInternal(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null);

        [NotNull]
        ICashFlowTransactionNewsApiClient Create(string baseUrl, Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null);
    }
}
