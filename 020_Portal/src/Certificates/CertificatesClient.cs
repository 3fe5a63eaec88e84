/*
 * Sends certificate register, update, field lookup, search and batch calls to the certificates
 * service through a single cluster request sender. Each typed request becomes an HTTP request
 * through the request factory. Calls that carry one thumbprint check it locally first. When it is
 * blank they return a 400 IncorrectFormat result and send nothing. Each method passes its own
 * request strategy: registration chooses one by whether requisites are present, and the others use
 * a fixed one. The events client is built on first access from the same settings but with its own
 * cluster client factory.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Portal.Common.Certificates.Utilities;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Vostok.Logging.Abstractions;

namespace Portal.Certificates
{
    public class CertificatesClient : ICertificatesClient
    {
        /// <summary>
        /// Builds the outgoing requests, authenticated through settings.AuthProvider.
        /// </summary>
        private readonly ICertificatesRequestsFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender clusterClientSender;
        private readonly IClusterClientFactory eventsClusterClientFactory;
        private readonly ClientSettings settings;
        /// <summary>
        /// Stays null until Events is first read, then holds the instance built there.
        /// </summary>
        private ICertificatesEventsClient events;


        internal CertificatesClient(ClientSettings settings, IClusterClientFactory certificatesClusterClientFactory, IClusterClientFactory eventsClusterClientFactory)
        {
            // Only settings is checked here; it must be non-null before any field is assigned,
            // because log, factory and the sender all read from it.
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            log = settings.VostokLog;
            this.eventsClusterClientFactory = eventsClusterClientFactory;
            this.settings = settings;
            factory = new CertificatesRequestFactory(settings.AuthProvider);
            // The Certificates response handler turns raw responses into OperationResult values;
            // when UnderlyingClientSettings is null, a null setup is passed on.
            clusterClientSender = new ClusterClientRequestSender(certificatesClusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Certificates), settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// The first read creates the events client and every later read returns the same cached
        /// instance.
        /// </summary>
        public ICertificatesEventsClient Events => events ?? (events = new CertificatesEventsClient(settings, eventsClusterClientFactory));

        public Task<OperationResult<Dictionary<string, string>>> RegisterAsync2(X509Certificate2 cert, TimeSpan? timeout = null, string sessionId = null)
        {
            // A certificate the builder cannot turn into a request becomes a local 400
            // IncorrectFormat error and nothing is sent.
            if (!RegisterRequestBuilder.TryCreateRegisterRequest(cert, out var request))
                return Task.FromResult(OperationResult<Dictionary<string, string>>.CreateServiceError(400, ErrorStatus.IncorrectFormat, notValidCertificateErrorMessages));
            // The built request still goes through the thumbprint check in the request overload.
            return RegisterAsync2(request, timeout, sessionId);
        }

        /// <summary>
        /// Marks messages that this client produces itself, so they can be told apart from messages
        /// sent back by the service.
        /// </summary>
        private static readonly string clientErrorPrefix = "ClientError:";

        /// <summary>
        /// Returned when a thumbprint is null, empty or whitespace, before any request is built.
        /// </summary>
        private static readonly List<string> badThumbprintErrorMessages = new List<string>
                                                                          {
                                                                              $"{clientErrorPrefix} Указан пустой или невалидный отпечаток сертификата"
                                                                          };

        /// <summary>
        /// Returned when RegisterRequestBuilder cannot build a request from the certificate.
        /// </summary>
        private static readonly List<string> notValidCertificateErrorMessages = new List<string>
                                                                          {
                                                                              $"{clientErrorPrefix} Передан невалидный сертификат"
                                                                          };

        /// <summary>
        /// Rejects a blank thumbprint locally, then sends the registration and deserializes the
        /// service reply into a string dictionary.
        /// </summary>
        public Task<OperationResult<Dictionary<string, string>>> RegisterAsync2(RegisterRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            if (string.IsNullOrWhiteSpace(request.Thumbprint))
                return Task.FromResult(OperationResult<Dictionary<string, string>>.CreateServiceError(400, ErrorStatus.IncorrectFormat, badThumbprintErrorMessages));

            // Requisites with at least one entry choose Sequential1; null or empty requisites
            // choose Forking3. For example, with Requisites null, `null > 0` is false, so Forking3
            // is used.
            return request.Requisites?.Count > 0
                         ? clusterClientSender.SendAsync<Dictionary<string, string>>(factory.RegisterRequest(request, sessionId), RequestStrategy.Sequential1, log, timeout)
                         : clusterClientSender.SendAsync<Dictionary<string, string>>(factory.RegisterRequest(request, sessionId), RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Awaits the dictionary-returning overload and hands back its result typed as a plain
        /// OperationResult.
        /// </summary>
        public async Task<OperationResult> RegisterAsync(RegisterRequest request, TimeSpan? timeout = null, string sessionId = null) => await RegisterAsync2(request, timeout, sessionId).ConfigureAwait(false);

        /// <summary>
        /// Same as the request overload, but invalid certificates still come back as the local 400
        /// result.
        /// </summary>
        public async Task<OperationResult> RegisterAsync(X509Certificate2 cert, TimeSpan? timeout = null, string sessionId = null) => await RegisterAsync2(cert, timeout, sessionId).ConfigureAwait(false);

        /// <summary>
        /// No local validation; the whole batch is sent as one Sequential1 request.
        /// </summary>
        public Task<OperationResult<BatchRegisterResponse>> BatchRegisterAsync(BatchRegisterRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return clusterClientSender.SendAsync<BatchRegisterResponse>(factory.BatchRegisterRequest(request, sessionId), RequestStrategy.Sequential1, log, timeout);
        }

        /// <summary>
        /// A blank thumbprint gives a 400 without a request; otherwise the update is sent with
        /// Sequential1 and no response body is typed.
        /// </summary>
        public Task<OperationResult> UpdateAsync(UpdateRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            if (string.IsNullOrWhiteSpace(request.Thumbprint))
                return Task.FromResult(OperationResult.CreateServiceError(400, ErrorStatus.IncorrectFormat, badThumbprintErrorMessages));
            return clusterClientSender.SendAsync(factory.UpdateRequest(request, sessionId), RequestStrategy.Sequential1, log, timeout);
        }

        /// <summary>
        /// Reads the requested fields of one certificate with the Forking3 strategy once the
        /// thumbprint passes the blank check.
        /// </summary>
        public Task<OperationResult<Dictionary<string, string>>> GetFieldsAsync(GetRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            if (string.IsNullOrWhiteSpace(request.Thumbprint))
                return Task.FromResult(OperationResult<Dictionary<string, string>>.CreateServiceError(400, ErrorStatus.IncorrectFormat, badThumbprintErrorMessages));
            return clusterClientSender.SendAsync<Dictionary<string, string>>(factory.GetRequest(request, sessionId), RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Query parameters come from SetSearchRequest inside the factory; no local checks are
        /// made.
        /// </summary>
        public Task<OperationResult<SearchResponse>> SearchAsync(SearchRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return clusterClientSender.SendAsync<SearchResponse>(factory.SearchRequest(request, sessionId), RequestStrategy.Sequential1, log, timeout);
        }

        /// <summary>
        /// Individual thumbprints are not checked locally; the batch goes out with the Forking2
        /// strategy.
        /// </summary>
        public Task<OperationResult<IList<Dictionary<string, string>>>> BatchGetFieldsAsync(BatchGetRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return clusterClientSender.SendAsync<IList<Dictionary<string, string>>>(factory.BatchGetRequest(request, sessionId), RequestStrategy.Forking2, log, timeout);
        }
    }
}
