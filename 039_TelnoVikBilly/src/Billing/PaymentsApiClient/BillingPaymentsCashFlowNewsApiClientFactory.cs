/*
 * Builds cash flow transaction news clients, exposed as ICashFlowTransactionNewsApiClient, for the
 * "Billy.Billing.PaymentsApi" service. The URL-less Create reads the base URL from cluster config.
 * It calls the URL overload only when a usable value comes back, and otherwise CreateInternal with
 * no zone. The URL overload itself does not fall back, so callers passing a URL must supply a real
 * one.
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
    public class BillingPaymentsCashFlowNewsApiClientFactory : ApiClientFactoryBase<ICashFlowTransactionNewsApiClient>, IBillingPaymentsCashFlowNewsApiClientFactory
    {
        /// <summary>
        /// This constructor backs Instance. The base delegate builds the client from only the
        /// network factory and the serializer.
        /// </summary>
        private BillingPaymentsCashFlowNewsApiClientFactory(ISerializer2 serializer)
            : base(serializer, (f, s) => new CashFlowTransactionTransactionNewsApiClient(f, s))
        {
            this.serializer = serializer;
        }

        /// <summary>
        /// A custom delegate reaches only the base. The Create methods here still construct the
        /// concrete client type directly.
        /// </summary>
        public BillingPaymentsCashFlowNewsApiClientFactory(ISerializer2 serializer, Func<ApiClient, ISerializer2, ICashFlowTransactionNewsApiClient> factory)
            : base(serializer, factory)
        {
            this.serializer = serializer;
        }

        protected override string ServiceName => "Billy.Billing.PaymentsApi";

        public ICashFlowTransactionNewsApiClient Create(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            var baseUrl = GetBaseUrl();
            return !string.IsNullOrEmpty(baseUrl) ? Create(baseUrl, authToken, log, exceptionFunc) : CreateInternal(authToken, log, exceptionFunc, null);
        }

        public ICashFlowTransactionNewsApiClient CreateInternal(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null)
        {
            return new CashFlowTransactionTransactionNewsApiClient(CreateNetworkCommandFactoryInternal(authToken, log, zone), serializer, log, exceptionFunc);
        }

        public ICashFlowTransactionNewsApiClient Create(string baseUrl, Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            return new CashFlowTransactionTransactionNewsApiClient(CreateNetworkCommandFactoryWithUrl(baseUrl, authToken, log), serializer, log, exceptionFunc);
        }

        protected override string GetBaseUrl()
        {
            // Throws if the node has more than one child, and gives null if the node or its
            // children are missing.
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
        /// This is the shared instance, built with a JSON serializer.
        /// </summary>
        public static readonly IBillingPaymentsCashFlowNewsApiClientFactory Instance = new BillingPaymentsCashFlowNewsApiClientFactory(new JsonRequestSerializer());

        private readonly ISerializer2 serializer;
    }
}
