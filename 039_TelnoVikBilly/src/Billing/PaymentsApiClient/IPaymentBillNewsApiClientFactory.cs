/*
 * Creates payment bill news clients by token, by base URL, or internally by zone. Each takes an
 * optional log and an optional exception mapping.
 */
using System;
using System.Net;
using JetBrains.Annotations;
using TelnoVik.Billy.Core.UI.ApiClientFoundation;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface IPaymentBillNewsApiClientFactory : IApiClientFactory<IPaymentBillNewsApiClient>
    {
        [NotNull]
        IPaymentBillNewsApiClient Create(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null);

        [NotNull]
        IPaymentBillNewsApiClient Create(string baseUrl, Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null);

        /// <summary>
        /// Both this and the inherited CreateInternal accept zone, but only this one accepts
        /// exceptionFunc. Passing zone by name binds here.
        /// </summary>
        [NotNull]
        IPaymentBillNewsApiClient CreateInternal(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null);
    }
}
