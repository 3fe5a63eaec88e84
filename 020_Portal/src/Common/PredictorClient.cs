/*
 * Asks the predictor service which user and abonent a certificate belongs to, or which candidate
 * users match it. Each call builds a POST carrying the certificate bytes, sends it with Forking3
 * through the Predictor response handler, and decodes a 200 body with a call-specific mapper.
 * Byte-array overloads wrap the bytes in an X509Certificate and delegate.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Omon.Security.X509;
using Portal.ClientEx.Common;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.DataModel.Predictor;
using Vostok.Logging.Abstractions;

namespace Portal.Common
{
    public class PredictorClient : IPredictorClient
    {
        private readonly PredictorRequestFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender sender;

        internal PredictorClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            // A null settings and a null VostokLog both end up in this throw, and both report the
            // parameter name settings.
            log = settings?.VostokLog ?? throw new ArgumentNullException(nameof(settings));
            factory = new PredictorRequestFactory(settings.AuthProvider);
            sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Predictor), settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// The bytes are parsed into an X509Certificate right here, so malformed input fails before
        /// anything is sent.
        /// </summary>
        public Task<OperationResult<AbonentAndUserHolder>> FindUser(byte[] certBytes, TimeSpan? timeout = null)
        {
            return FindUser(new X509Certificate(certBytes), timeout);
        }

        public Task<OperationResult<AbonentAndUserHolder>> FindUser(X509Certificate cert, TimeSpan? timeout = null)
        {
            // The mapper splits a tab-separated body into an abonent id and a user id.
            return sender.SendAsync(factory.FindUser(cert), RequestStrategy.Forking3, OperationResultFactory<AbonentAndUserHolder>.Instance, new PredictorResponseMapper<AbonentAndUserHolder>(), log, timeout);
        }

        /// <summary>
        /// Kept for older callers; it fixes the service name to "Legacy".
        /// </summary>
        [Obsolete("This method is obsolete. Use FindUsers instead.")]
        public Task<OperationResult<IList<UserSearchHeuristicResult>>> FindUsers(byte[] certBytes, TimeSpan? timeout = null) => FindUsers(new X509Certificate(certBytes), "Legacy", timeout);

        [Obsolete("This method is obsolete. Use FindUsers instead.")]
        public Task<OperationResult<IList<UserSearchHeuristicResult>>> FindUsers(X509Certificate cert, TimeSpan? timeout = null) => FindUsers(cert, "Legacy", timeout);

        /// <summary>
        /// Non-obsolete overload; the caller supplies the service name that goes into the query
        /// string.
        /// </summary>
        public Task<OperationResult<IList<UserSearchHeuristicResult>>> FindUsers(byte[] certBytes, string service, TimeSpan? timeout = null) => FindUsers(new X509Certificate(certBytes), service, timeout);

        public Task<OperationResult<IList<UserSearchHeuristicResult>>> FindUsers(X509Certificate cert, string service, TimeSpan? timeout = null)
        {
            // The heuristic mapper parses a JSON list; an unparseable body becomes UnknownError
            // instead of throwing.
            return sender.SendAsync(factory.FindUsers(cert, service), RequestStrategy.Forking3, OperationResultFactory<IList<UserSearchHeuristicResult>>.Instance, new PredictorUserSearchHeuristicMapper(), log, timeout);
        }

        /// <summary>
        /// Same byte-array wrapping as FindUser.
        /// </summary>
        public Task<OperationResult<Guid>> FindAbon(byte[] certBytes, TimeSpan? timeout = null)
        {
            return FindAbon(new X509Certificate(certBytes), timeout);
        }

        public Task<OperationResult<Guid>> FindAbon(X509Certificate cert, TimeSpan? timeout = null)
        {
            // The response body is expected to be one GUID string, which
            // PredictorResponseMapper<Guid> parses.
            return sender.SendAsync(factory.FindAbonent(cert), RequestStrategy.Forking3, OperationResultFactory<Guid>.Instance, new PredictorResponseMapper<Guid>(), log, timeout);
        }
    }
}
