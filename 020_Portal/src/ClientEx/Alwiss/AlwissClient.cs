/*
 * Fetches a string-to-string map from an arbitrary URI with a GET request. The request goes
 * through a ClusterClient sender built on MinimalClusterClientFactory and
 * DefaultServiceResponseHandler. Instances come only from the nested builder, which collects an
 * optional log and timeout. Without a timeout the sender gets five seconds, and without a log a
 * SilentLog is used.
 */
using Portal.Common;
using Portal.ClientEx.Common.ClusterClient;
using Vostok.Clusterclient.Core.Model;
using Vostok.Logging.Abstractions;

namespace Portal.ClientEx.Alwiss;

public class AlwissClient: IAlwissClient
{
    private readonly ClusterClientRequestSender sender;
    private readonly ILog log;
    private readonly TimeSpan defaultTimeout = TimeSpan.FromSeconds(5);
    
    private AlwissClient(ILog log, TimeSpan? timeout)
    {
        this.log = log;
        sender = new ClusterClientRequestSender(new MinimalClusterClientFactory(), new DefaultServiceResponseHandler(), timeout ?? defaultTimeout, this.log, null);
    }

    public static AlwissClientBuilder StartBuilder() => new ();

    public async Task<OperationResult<Dictionary<string, string>>> GetExternalTopologyUris(string uri, TimeSpan? timeout = null)
    {
        var request = Request.Get(uri);
        // The URI is used as given. A per-call timeout goes to the sender alongside the default
        // fixed at construction.
        return await sender.SendAsync<Dictionary<string, string>>(request, RequestStrategy.Forking3, log, timeout).ConfigureAwait(false);
    }

    public class AlwissClientBuilder
    {
        private TimeSpan? timeout;
        private ILog log = new SilentLog();

        internal AlwissClientBuilder()
        {
        }

        public AlwissClientBuilder WithLog(ILog givenLog)
        {
            log = givenLog;
            return this;
        }

        public AlwissClientBuilder WithTimeout(TimeSpan givenTimeOut)
        {
            timeout = givenTimeOut;
            return this;
        }

        public AlwissClient Build()
        {
            return new AlwissClient(log, timeout);
        }
    }
}
