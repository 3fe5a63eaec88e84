/*
 * Produces payment-method clients for the payments API. The token-only Create looks up a base URL
 * in cluster configuration and uses the URL overload when a usable one exists. Otherwise it uses
 * CreateInternal, which relies on the base class's internal network setup with an optional zone.
 * All clients get the serializer held by the factory.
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
    public interface IPaymentMethodsPaymentsApiClientFactory : IApiClientFactory<IPaymentMethodsPaymentsApiClient>
    {
        IPaymentMethodsPaymentsApiClient Create(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null);

        IPaymentMethodsPaymentsApiClient CreateInternal(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null);

        IPaymentMethodsPaymentsApiClient Create(string baseUrl, Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null);
    }

    public class PaymentMethodsPaymentsApiClientFactory : ApiClientFactoryBase<IPaymentMethodsPaymentsApiClient>, IPaymentMethodsPaymentsApiClientFactory
    {
        private readonly ISerializer2 serializer;

        /// <summary>
        /// The only constructor is private, so outside code obtains this factory through Instance.
        /// The delegate given to the base builds the client from the request builder and serializer
        /// alone.
        /// </summary>
        private PaymentMethodsPaymentsApiClientFactory(ISerializer2 serializer)
            : base(serializer, (f, s) => new PaymentMethodsPaymentsApiClient(f, s))
        {
            this.serializer = serializer;
        }

        /// <summary>
        /// Shared factory with JSON serialization, exposed as the concrete class.
        /// </summary>
        public static readonly PaymentMethodsPaymentsApiClientFactory Instance = new PaymentMethodsPaymentsApiClientFactory(new JsonRequestSerializer());

        protected override string ServiceName => "Billy.Billing.PaymentsApi";

        public IPaymentMethodsPaymentsApiClient Create(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            string baseUrl = GetBaseUrl();
            if (!string.IsNullOrEmpty(baseUrl))
                return Create(baseUrl, authToken, log, exceptionFunc);
            return CreateInternal(authToken, log, exceptionFunc);
        }

        public IPaymentMethodsPaymentsApiClient CreateInternal(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null)
        {
            // zone reaches the base setup only through this method; the token-only Create always
            // leaves it null.
            return new PaymentMethodsPaymentsApiClient(CreateNetworkCommandFactoryInternal(authToken, log, zone), serializer, log, exceptionFunc);
        }

        public IPaymentMethodsPaymentsApiClient Create(string baseUrl, Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            // The URL is used as given and is not filtered for localhost or hostname the way
            // GetBaseUrl filters it.
            return new PaymentMethodsPaymentsApiClient(CreateNetworkCommandFactoryWithUrl(baseUrl, authToken, log), serializer, log, exceptionFunc);
        }

        protected override string GetBaseUrl()
        {
            // A missing node gives null, while more than one child makes SingleOrDefault throw
            // instead of picking one.
            var baseUrl = ClusterConfigClient
                .Default.Get("billing/global/PaymentsApiUrl")
                ?.Children.SingleOrDefault()?.Value;
            if (!string.IsNullOrEmpty(baseUrl))
            {
                // A value mentioning localhost or hostname is treated as unset, which sends the
                // token-only Create down the internal route.
                if (baseUrl.Contains("localhost") || baseUrl.Contains("hostname"))
                    baseUrl = null;
            }
            return baseUrl;
        }
    }
}
