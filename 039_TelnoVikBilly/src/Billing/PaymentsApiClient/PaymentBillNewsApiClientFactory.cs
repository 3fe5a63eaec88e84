/*
 * Builds payment-bill news clients, choosing between an explicit base URL and the base class's
 * internal network setup. The token-only Create reads a URL from cluster configuration. A usable
 * value routes the call to the URL overload, and anything else routes it to CreateInternal. Every
 * client built here gets the serializer held by the factory.
 */
using System;
using System.Linq;
using System.Net;

using TelnoVik.Billy.Core.UI.ApiClientFoundation;
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;

using Vostok.ClusterConfig.Client;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.PaymentsApiClient
{
    public interface IPaymentBillNewsApiClientFactory : IApiClientFactory<IPaymentBillNewsApiClient>
    {
        IPaymentBillNewsApiClient Create(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null);

        IPaymentBillNewsApiClient CreateInternal(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null);

        IPaymentBillNewsApiClient Create(string baseUrl, Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null);
    }

    public class PaymentBillNewsApiClientFactory : ApiClientFactoryBase<IPaymentBillNewsApiClient>, IPaymentBillNewsApiClientFactory
    {
        private readonly ISerializer2 serializer;

        /// <summary>
        /// Used by Instance. The delegate given to the base builds the client from the request
        /// builder and serializer alone, without a log or exception factory.
        /// </summary>
        private PaymentBillNewsApiClientFactory(ISerializer2 serializer)
            : base(serializer, (f, s) => new PaymentBillNewsApiClient(f, s))
        {
            this.serializer = serializer;
        }

        /// <summary>
        /// Lets callers give the base their own client-building delegate. The three creation
        /// methods below still construct PaymentBillNewsApiClient directly.
        /// </summary>
        public PaymentBillNewsApiClientFactory(ISerializer2 serializer, Func<ApiClient, ISerializer2, IPaymentBillNewsApiClient> factory)
            : base(serializer, factory)
        {
            this.serializer = serializer;
        }

        /// <summary>
        /// Shared factory with JSON serialization, typed as the interface.
        /// </summary>
        public static readonly IPaymentBillNewsApiClientFactory Instance = new PaymentBillNewsApiClientFactory(new JsonRequestSerializer());

        protected override string ServiceName => "Billy.Billing.PaymentsApi";

        public IPaymentBillNewsApiClient Create(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            // A configured URL containing localhost comes back null from GetBaseUrl, so the call
            // falls through to CreateInternal with no zone.
            string baseUrl = GetBaseUrl();
            if (!string.IsNullOrEmpty(baseUrl))
                return Create(baseUrl, authToken, log, exceptionFunc);
            return CreateInternal(authToken, log, exceptionFunc);
        }

        public IPaymentBillNewsApiClient CreateInternal(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null)
        {
            return new PaymentBillNewsApiClient(CreateNetworkCommandFactoryInternal(authToken, log, zone), serializer, log, exceptionFunc);
        }

        public IPaymentBillNewsApiClient Create(string baseUrl, Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            return new PaymentBillNewsApiClient(CreateNetworkCommandFactoryWithUrl(baseUrl, authToken, log), serializer, log, exceptionFunc);
        }

        protected override string GetBaseUrl()
        {
            // Yields null when the node is missing or has no children. SingleOrDefault throws when
            // the node has more than one child.
            var baseUrl = ClusterConfigClient
                .Default.Get("billing/global/PaymentsApiUrl")
                ?.Children.SingleOrDefault()?.Value;
            if (!string.IsNullOrEmpty(baseUrl))
            {
                // These substring checks are case-sensitive. A match discards the value, so the
                // token-only Create takes the internal route.
                if (baseUrl.Contains("localhost") || baseUrl.Contains("hostname"))
                    baseUrl = null;
            }
            return baseUrl;
        }
    }
}
