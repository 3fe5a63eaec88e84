/*
 * Creates payment methods clients internally by zone, by auth token, or by base URL. It adds an
 * optional exception mapping to the factory methods it inherits.
 */
using System;
using System.Net;
using JetBrains.Annotations;
using TelnoVik.Billy.Core.UI.ApiClientFoundation;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface IPaymentMethodsPaymentsApiClientFactory : IApiClientFactory<IPaymentMethodsPaymentsApiClient>
    {
        /// <summary>
        /// zone comes last here but third in the inherited CreateInternal, so a positional string
        /// after log selects the inherited overload.
        /// </summary>
        [NotNull]
        IPaymentMethodsPaymentsApiClient CreateInternal(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null);

        [NotNull]
        IPaymentMethodsPaymentsApiClient Create(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null);

        [NotNull]
        IPaymentMethodsPaymentsApiClient Create(string baseUrl, Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null);
    }
}
