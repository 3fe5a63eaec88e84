/*
 * Base for factories that build API clients of type TClient. Each creation builds an ApiClient,
 * either from an explicit base URL or from a service name and zone. It then passes that ApiClient
 * and the shared serializer to the supplied factory delegate. Derived classes supply the default
 * base URL and the service name. A null or empty URL falls back to the service name route, so one
 * derived class serves both modes.
 */
using System;

using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;

using Vostok.Clusterclient.Core;
using Vostok.ClusterConfig.Client;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation
{
    public abstract class ApiClientFactoryBase<TClient> : IApiClientFactory<TClient>
    {
        private readonly Func<ApiClient, ISerializer2, TClient> factory;
        protected readonly string ClientVersion;
        protected readonly ISerializer2 Serializer;

        protected ApiClientFactoryBase(ISerializer2 serializer, Func<ApiClient, ISerializer2, TClient> factory)
        {
            Serializer = serializer;
            // GetType returns the runtime, derived type, so the version comes from the derived
            // class's assembly. It is null when that assembly has no version.
            ClientVersion = GetType().Assembly.GetName().Version?.ToString();
            // Rejected at construction, so every Create method can call the delegate without
            // checking it.
            this.factory = factory ?? throw new ArgumentNullException(nameof(factory));
        }

        protected abstract string GetBaseUrl();
        protected abstract string ServiceName { get; }

        [Obsolete("Используй методы CreateWithUrl или CreateInternal, они такие же по технике, но с понятным названием.")]
        public TClient Create(Guid authToken, ILog log = null)
        {
            var baseUrl = GetBaseUrl();
            LogLocalhost(baseUrl, log);
            return factory(string.IsNullOrEmpty(baseUrl)
                               ? CreateNetworkCommandFactoryInternal(authToken, log)
                               : CreateNetworkCommandFactoryWithUrl(baseUrl, authToken, log), Serializer);
        }

        /// <summary>
        /// A non-null baseUrl argument takes precedence over GetBaseUrl. An empty string passed in
        /// is not replaced, but it still leads to the service name route, because IsNullOrEmpty is
        /// checked afterwards.
        /// </summary>
        public TClient CreateWithUrl(Guid authToken, ILog log = null, string baseUrl = null)
        {
            var url = baseUrl ?? GetBaseUrl();
            LogLocalhost(url, log);
            return factory(string.IsNullOrEmpty(url)
                               ? CreateNetworkCommandFactoryInternal(authToken, log)
                               : CreateNetworkCommandFactoryWithUrl(url, authToken, log), Serializer);
        }

        /// <summary>
        /// Warns only when the URL contains localhost or hostname, and only when a log is given.
        /// </summary>
        private void LogLocalhost(string url, ILog log = null)
        {
            if(!string.IsNullOrEmpty(url) && (url.Contains("localhost") || url.Contains("hostname")))
                log?.Warn($"Creating client {nameof(TClient)} with url {url}.");
        }

        /// <summary>
        /// Ignores any base URL. A null zone falls back to GetServiceZone, and a null serviceName
        /// falls back to ServiceName.
        /// </summary>
        public TClient CreateInternal(Guid authToken, ILog log = null, string zone = null, string serviceName = null)
        {
            return factory(CreateNetworkCommandFactoryInternal(authToken, log, zone, serviceName), Serializer);
        }

        protected ApiClient CreateNetworkCommandFactoryWithUrl(string baseUrl, Guid authToken, ILog log)
        {
            return new ApiClient(baseUrl, authToken, ClientVersion, log, false, null);
        }

        protected ApiClient CreateNetworkCommandFactoryInternal(Guid authToken, ILog log, string zone = null, string serviceName = null)
        {
            return new ApiClient(serviceName ?? ServiceName,
                                 zone ?? GetServiceZone(),
                                 authToken,
                                 ClientVersion,
                                 log,
                                 false,
                                 null);
        }

        private string GetServiceZone()
        {
            var zone = ClusterConfigClient.Default.Zone;
            // Maps the cluster zone billing-default to default. Any other zone, including null,
            // passes through unchanged.
            return zone == "billing-default" ? "default" : zone;
        }
    }
}
