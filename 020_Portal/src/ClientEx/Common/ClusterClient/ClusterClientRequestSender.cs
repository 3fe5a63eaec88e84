/*
 * Sends requests through a cluster client and turns every outcome into an OperationResult rather
 * than an exception. A successful cluster result goes to the response handler together with the
 * caller's factory and mapper. Missing replicas, exhausted replicas, expired time, throttling and
 * unexpected exceptions become ServiceUnavailable, and any other status becomes UnknownError.
 * Failures are logged to the per-call log or to the shared one.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Strategies;
using Vostok.Logging.Abstractions;

namespace Portal.ClientEx.Common.ClusterClient
{
    internal class ClusterClientRequestSender : IClusterClientRequestSender
    {
        private readonly IClusterClient clusterClient;
        private readonly ILog log;
        private readonly IServiceResponseHandler responseHandler;
        /// <summary>
        /// A setup that changes nothing, passed when no override is given, so the factory always
        /// receives a delegate.
        /// </summary>
        private static readonly ClusterClientSetup NoOverride = config => { };

        public ClusterClientRequestSender(
            IClusterClientFactory clusterClientFactory, 
            IServiceResponseHandler responseHandler, 
            TimeSpan defaultTimeout, 
            ILog statisticsLog, 
            ClusterClientSetup configOverride = null)
        {
            // The statistics log serves both as the cluster client's log and as the fallback for
            // calls that pass no log of their own.
            log = statisticsLog;
            this.responseHandler = responseHandler;
            clusterClient = clusterClientFactory.InitializeClusterClient(statisticsLog, configOverride ?? NoOverride, defaultTimeout);
        }
        
        public async Task<TResult> SendAsync<TResult>(Request request, IRequestStrategy requestStrategy, IResultFactory<TResult> resultFactory,
            IResponseMapper<TResult> mapper, ILog localLog, TimeSpan? timeout) where TResult : OperationResult
        {
            try
            {
                if (localLog == null)
                    localLog = log;

                var result = await clusterClient.SendAsync(request, timeout, requestStrategy).ConfigureAwait(false);

                switch (result.Status)
                {
                    case ClusterResultStatus.Success:
                        return responseHandler.CreateResult(result.Response, resultFactory, mapper);
                    // Exhausted replicas are the only ServiceUnavailable case that is not logged
                    // here.
                    case ClusterResultStatus.ReplicasExhausted:
                        return resultFactory.CreateError(OperationStatus.ServiceUnavailable);
                    case ClusterResultStatus.TimeExpired:
                        LogTimeExpired(timeout, localLog);
                        return resultFactory.CreateError(OperationStatus.ServiceUnavailable);
                    case ClusterResultStatus.ReplicasNotFound:
                    case ClusterResultStatus.UnexpectedException:
                    case ClusterResultStatus.Throttled:
                        LogManageableRequestFailure(result, localLog);
                        return resultFactory.CreateError(OperationStatus.ServiceUnavailable);
                    // Any remaining status is logged with the response code and reported as
                    // UnknownError.
                    default:
                        LogUnexpectedRequestResult(result.Response.Code, localLog);
                        return resultFactory.CreateError(OperationStatus.UnknownError);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the send, the handler or the mapper also end up here, so the
                // caller gets an error result instead of a throw.
                LogUnexpectedException(ex, localLog);
                return resultFactory.CreateError(OperationStatus.UnknownError);
            }
        }

        private static void LogManageableRequestFailure(ClusterResult result, ILog log)
        {
            log.Error("Http request ended with status '{status}'.", result.Status); 
        }

        private static void LogUnexpectedRequestResult(ResponseCode statusCode, ILog log)
        {
            log.Error("Http request ended with totally unexpected status '{statusCode}'.", statusCode);
        }

        private static void LogTimeExpired(TimeSpan? timeout, ILog log)
        {
            // The budget appears in the message only when the caller set a timeout.
            if (timeout != null)
                log.Error("Available time ({budget}) has expired.", timeout.Value);
            else
                log.Error("Available time has expired.");
        }

        private static void LogUnexpectedException(Exception error, ILog log)
        {
            log.Error(error, "Unexpected error");
        }
    }
}
