/*
 * Supplies payment-method recommendation clients. Its interface offers only CreateInternal, which
 * builds the client on the base class's internal network setup with an optional zone. GetBaseUrl
 * reads the shared payments URL from cluster configuration and drops values naming localhost or
 * hostname.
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
    public interface IPaymentMethodsServiceApiClientFactory
    {
        IPaymentMethodsServiceApiClient CreateInternal(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null);
    }

    public partial class PaymentMethodsServiceApiClientFactory : ApiClientFactoryBase<IPaymentMethodsServiceApiClient>, IPaymentMethodsServiceApiClientFactory
    {
        private readonly ISerializer2 serializer;

        /// <summary>
        /// Shared factory using JSON serialization.
        /// </summary>
        public static readonly PaymentMethodsServiceApiClientFactory Instance = new PaymentMethodsServiceApiClientFactory(new JsonRequestSerializer());

        protected override string ServiceName => "Billy.Billing.PaymentsApi";

        /// <summary>
        /// The result of the base's internal setup is handed to the client as its ApiClient, along
        /// with the factory's serializer.
        /// </summary>
        public IPaymentMethodsServiceApiClient CreateInternal(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null)
        {
            return new PaymentMethodsServiceApiClient(CreateNetworkCommandFactoryInternal(authToken, log, zone), serializer, log, exceptionFunc);
        }

        protected override string GetBaseUrl()
        {
            // Yields null for a missing node or no children; SingleOrDefault throws when there are
            // several children.
            var baseUrl = ClusterConfigClient
                .Default.Get("billing/global/PaymentsApiUrl")
                ?.Children.SingleOrDefault()?.Value;
            if (!string.IsNullOrEmpty(baseUrl))
            {
                if (baseUrl.Contains("localhost") || baseUrl.Contains("hostname"))
                    baseUrl = null;
            }
            return baseUrl;
        }
    }
}
