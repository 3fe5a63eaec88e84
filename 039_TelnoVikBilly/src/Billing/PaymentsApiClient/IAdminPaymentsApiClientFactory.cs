/*
 * Creates admin clients by auth token, by token and zone, or by base URL. Each takes an optional
 * log and an optional function mapping an HTTP status and a string to an Exception.
 */
using System;
using System.Net;
using JetBrains.Annotations;
using TelnoVik.Billy.Core.UI.ApiClientFoundation;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface IAdminPaymentsApiClientFactory : IApiClientFactory<IAdminPaymentsApiClient>
    {
        [NotNull]
        IAdminPaymentsApiClient Create(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null);

        /// <summary>
        /// Here exceptionFunc comes third, while in the inherited CreateInternal zone comes third.
        /// A positional string in that slot therefore binds to the inherited overload.
        /// </summary>
        [NotNull]
        IAdminPaymentsApiClient CreateInternal(Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null);

        [NotNull]
        IAdminPaymentsApiClient Create(string baseUrl, Guid authToken, [CanBeNull] ILog log = null, [CanBeNull] Func<HttpStatusCode, string, Exception> exceptionFunc = null);
    }
}
