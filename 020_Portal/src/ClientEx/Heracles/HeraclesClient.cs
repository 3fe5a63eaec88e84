/*
 * Sends certificate-status and bill-update calls to the Heracles service. Each public method has
 * HeraclesInfoFactory build the request and passes it to one shared ClusterClientRequestSender,
 * which is set up with the Heracles response handler, the default timeout and the log from
 * ClientSettings. Both calls use RequestStrategy.Sequential1 and forward the caller's optional
 * timeout.
 */
using System;
using System.Threading.Tasks;

using JetBrains.Annotations;

using Portal.ClientEx.Common.PortalClient;
using Portal.ClientEx.Heracles.Requests;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Heracles.Responses;

using Vostok.Logging.Abstractions;
using Portal.DataModel.Heracles.Requests;

namespace Portal.ClientEx.Heracles
{
    public class HeraclesClient : IHeraclesClient
    {
        private readonly ILog log;
        private readonly ClusterClientRequestSender sender;
        private readonly HeraclesInfoFactory factory;

        internal HeraclesClient([NotNull] ClientSettings settings, [NotNull] IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            // UnderlyingClientSettings is optional; when it is null, the ?. operator passes a null
            // cluster setup to the sender.
            sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Heracles), settings.DefaultTimeout, settings.VostokLog, settings.UnderlyingClientSettings?.ToClusterClientSetup());

            factory = new HeraclesInfoFactory(settings.AuthProvider);
        }

        public Task<OperationResult<CertificatesInfoResponse>> GetCertificatesInfoAsync(CertificatesRequest certificatesRequest, TimeSpan? timeout = null, bool withForceUpdate = false)
        {
            // A null or empty thumbprint list throws PortalClientException synchronously, before
            // any request is built. It is not reported through the returned task.
            if (certificatesRequest.Thumbprints == null || certificatesRequest.Thumbprints.Count == 0)
            {
                throw new PortalClientException("Empty thumbprints list.");
            }

            return sender.SendAsync<CertificatesInfoResponse>(factory.CheckStatus(certificatesRequest, withForceUpdate), RequestStrategy.Sequential1, this.log, timeout);
        }

        public Task<OperationResult> GetBillAsync(BillRequest billRequest, TimeSpan? timeout = null)
        {
            // Uses the non-generic SendAsync, so the result carries only the operation status and
            // no parsed body.
            return sender.SendAsync(factory.GetBill(billRequest), RequestStrategy.Sequential1, this.log, timeout);
        }
    }
}
