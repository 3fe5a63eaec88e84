/*
 * One factory builds billing, invoicing, cash flow and recurrents clients, plus an invoicing KBA
 * info client. All of them share one serializer and one cluster config lookup of the base URL.
 * Each of the first four kinds has three entry points: a URL-less one that calls GetBaseUrl, a URL
 * overload, and an Internal one with an optional zone. The URL overload falls back to the internal
 * network factory itself when the URL is null or empty. So an empty URL passed in explicitly also
 * falls back, unlike in the admin factory. The KBA info client has only the Internal entry point.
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
    public class BillingPaymentsApiClientFactory : ApiClientFactoryBase<IBillingPaymentsApiClient>, IBillingPaymentsApiClientFactory
    {
        /// <summary>
        /// The constructor is private, so outside this class the factory is reached only through
        /// Instance. The lambda given to the base builds a billing client with no log or exception
        /// mapper.
        /// </summary>
        private BillingPaymentsApiClientFactory(ISerializer2 serializer)
            : base(serializer, (f, s) => new BillingPaymentsApiClient(f, s))
        {
            this.serializer = serializer;
        }

        protected override string ServiceName => "Billy.Billing.PaymentsApi";

        public IBillingPaymentsApiClient Create(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            // When config has no usable URL, GetBaseUrl returns null. Create(null, …) then takes
            // the internal route with no zone.
            return Create(GetBaseUrl(), authToken, log, exceptionFunc);
        }

        public IBillingPaymentsApiClient CreateInternal(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null)
        {
            // The zone reaches the internal network factory only through this method and the other
            // Internal ones. The URL overloads fall back without any zone.
            return new BillingPaymentsApiClient(CreateNetworkCommandFactoryInternal(authToken, log, zone), serializer, log, exceptionFunc);
        }

        public IBillingPaymentsApiClient Create(string baseUrl, Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            // For a non-empty URL the client talks to that address; for null or "" it uses the
            // internal network factory.
            return new BillingPaymentsApiClient(!string.IsNullOrEmpty(baseUrl) ? CreateNetworkCommandFactoryWithUrl(baseUrl, authToken, log) : CreateNetworkCommandFactoryInternal(authToken, log), serializer, log, exceptionFunc);
        }

        public IInvoicingBillKbaInfoClient CreateForInvoicingKbaInfoInternal(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null)
        {
            // The zone argument is passed on as in CreateInternal; the same holds for the other
            // ForX internal methods below.
            return new InvoicingBillKbaInfoClient(CreateNetworkCommandFactoryInternal(authToken, log, zone), serializer, log, exceptionFunc);
        }

        public IInvoicingPaymentsApiClient CreateForInvoicing(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            // The URL-less invoicing, cash flow and recurrents methods all delegate to their URL
            // overload, so they share its fallback.
            return CreateForInvoicing(GetBaseUrl(), authToken, log, exceptionFunc);
        }

        public IInvoicingPaymentsApiClient CreateForInvoicingInternal(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null)
        {
            return new InvoicingPaymentsApiClient(CreateNetworkCommandFactoryInternal(authToken, log, zone), serializer, log, exceptionFunc);
        }

        public IInvoicingPaymentsApiClient CreateForInvoicing(string baseUrl, Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            // Same choice between a URL and the internal route as in Create(string, …), but the
            // result is an invoicing client.
            return new InvoicingPaymentsApiClient(!string.IsNullOrEmpty(baseUrl) ? CreateNetworkCommandFactoryWithUrl(baseUrl, authToken, log) : CreateNetworkCommandFactoryInternal(authToken, log), serializer, log, exceptionFunc);
        }

        public ICashFlowPaymentsApiClient CreateForCashFlow(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            return CreateForCashFlow(GetBaseUrl(), authToken, log, exceptionFunc);
        }

        public ICashFlowPaymentsApiClient CreateForCashFlowInternal(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null)
        {
            return new CashFlowPaymentsApiClient(CreateNetworkCommandFactoryInternal(authToken, log, zone), serializer, log, exceptionFunc);
        }

        public ICashFlowPaymentsApiClient CreateForCashFlow(string baseUrl, Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            // Same choice again, building a cash flow client.
            return new CashFlowPaymentsApiClient(!string.IsNullOrEmpty(baseUrl) ? CreateNetworkCommandFactoryWithUrl(baseUrl, authToken, log) : CreateNetworkCommandFactoryInternal(authToken, log), serializer, log, exceptionFunc);
        }

        public IRecurrentsPaymentsApiClient CreateForRecurrents(string baseUrl, Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            // Same choice again, building a recurrents client.
            return new RecurrentsPaymentsApiClient(!string.IsNullOrEmpty(baseUrl) ? CreateNetworkCommandFactoryWithUrl(baseUrl, authToken, log) : CreateNetworkCommandFactoryInternal(authToken, log), serializer, log, exceptionFunc);
        }

        public IRecurrentsPaymentsApiClient CreateForRecurrents(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null)
        {
            return CreateForRecurrents(GetBaseUrl(), authToken, log, exceptionFunc);
        }

        public IRecurrentsPaymentsApiClient CreateForRecurrentsInternal(Guid authToken, ILog log = null, Func<HttpStatusCode, string, Exception> exceptionFunc = null, string zone = null)
        {
            return new RecurrentsPaymentsApiClient(CreateNetworkCommandFactoryInternal(authToken, log, zone), serializer, log, exceptionFunc);
        }

        /// <summary>
        /// Returns the single child value under "billing/global/PaymentsApiUrl". Values containing
        /// "localhost" or "hostname" are dropped to null, and more than one child makes
        /// SingleOrDefault throw.
        /// </summary>
        protected override string GetBaseUrl()
        {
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
        public static readonly IBillingPaymentsApiClientFactory Instance = new BillingPaymentsApiClientFactory(new JsonRequestSerializer());

        /// <summary>
        /// The serializer is kept here because every Create method constructs its client directly
        /// instead of through the base delegate.
        /// </summary>
        private readonly ISerializer2 serializer;
    }
}
