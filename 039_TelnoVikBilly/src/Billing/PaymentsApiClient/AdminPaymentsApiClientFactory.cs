/*
 * Builds AdminPaymentsApiClient instances for the service named "Billy.Billing.PaymentsApi". The
 * URL-less Create reads a base URL from cluster config through GetBaseUrl. When a usable value
 * comes back it uses the URL overload; otherwise it goes through CreateInternal with no zone. The
 * serializer is kept in a field because these Create methods construct the client directly, beside
 * a network command factory from the base class.
 */
using System;
using System.Linq;
using System.Net;

using JetBrains.Annotations;

using TelnoVik.Billy.Core.UI.ApiClientFoundation;
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;

using Vostok.ClusterConfig.Client;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    [PublicAPI]
    public class AdminPaymentsApiClientFactory : ApiClientFactoryBase<IAdminPaymentsApiClient>, IAdminPaymentsApiClientFactory
    {
        /// <summary>
        /// This constructor is used by Instance. The lambda given to the base builds a client from
        /// only the network factory and the serializer, with no log or exception mapper.
        /// </summary>
        private AdminPaymentsApiClientFactory(ISerializer2 serializer)
            : base(serializer, (f, s) => new AdminPaymentsApiClient(f, s))
        {
            this.serializer = serializer;
        }

        /// <summary>
        /// The supplied factory delegate goes only to the base. The Create methods below still
        /// construct AdminPaymentsApiClient themselves.
        /// </summary>
        public AdminPaymentsApiClientFactory(ISerializer2 serializer, Func<ApiClient, ISerializer2, IAdminPaymentsApiClient> factory)
            : base(serializer, factory)
        {
            this.serializer = serializer;
        }

        protected override string ServiceName => "Billy.Billing.PaymentsApi";

        public IAdminPaymentsApiClient Create(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            var baseUrl = GetBaseUrl();
            return !string.IsNullOrEmpty(baseUrl) ? Create(baseUrl, authToken, log, exceptionFunc) : CreateInternal(authToken, log, exceptionFunc, null);
        }

        public IAdminPaymentsApiClient CreateInternal(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null)
        {
            return new AdminPaymentsApiClient(CreateNetworkCommandFactoryInternal(authToken, log, zone), serializer, log, exceptionFunc);
        }

        public IAdminPaymentsApiClient Create(string baseUrl, Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            return new AdminPaymentsApiClient(CreateNetworkCommandFactoryWithUrl(baseUrl, authToken, log), serializer, log, exceptionFunc);
        }

        protected override string GetBaseUrl()
        {
            // SingleOrDefault gives null when the node or its children are missing, and throws if
            // there is more than one child.
            var urlNode = ClusterConfigClient.Default.Get("billing/global/PaymentsApiUrl")?.Children.SingleOrDefault();
            var baseUrl = urlNode?.Value;
            if (!string.IsNullOrEmpty(baseUrl))
            {
                if (baseUrl.Contains("localhost") || baseUrl.Contains("hostname"))
                    baseUrl = null;
            }

            return baseUrl;
        }

        /// <summary>
        /// This is a shared instance built with a JSON serializer.
        /// </summary>
        public static readonly IAdminPaymentsApiClientFactory Instance = new AdminPaymentsApiClientFactory(new JsonRequestSerializer());

        private readonly ISerializer2 serializer;
    }
}
