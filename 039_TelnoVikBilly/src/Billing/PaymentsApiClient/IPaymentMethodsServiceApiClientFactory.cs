/*
 * Creates payment methods service clients only by token and optional zone. Unlike the other
 * factories, it inherits no generic factory methods.
 */
using System;
using System.Net;
using JetBrains.Annotations;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly]
    public interface IPaymentMethodsServiceApiClientFactory
    {
        [NotNull]
        IPaymentMethodsServiceApiClient CreateInternal(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null);
    }
}
