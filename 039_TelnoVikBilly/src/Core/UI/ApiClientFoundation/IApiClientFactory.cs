/*
 * Generic client factory contract, plus a provider of a non-null string.
 */
using System;
using JetBrains.Annotations;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation
{
    [PublicAPI]
    public interface IApiClientFactory<TClient>
    {
        /// <summary>
        /// Obsolete; its message points callers to CreateWithUrl or CreateInternal.
        /// </summary>
        [Obsolete("Используй методы CreateWithUrl или CreateInternal, они такие же по технике, но с понятным названием.")]
        TClient Create(Guid authToken, ILog log = null);

        /// <summary>
        /// Every optional argument here and in CreateInternal defaults to null.
        /// </summary>
        TClient CreateWithUrl(Guid authToken, ILog log = null, string baseUrl = null);
        TClient CreateInternal(Guid authToken, ILog log = null, string zone = null, string serviceName = null);
    }

    [PublicAPI]
    public interface IUserInfoProvider
    {
        [NotNull]
        string Get();
    }
}
