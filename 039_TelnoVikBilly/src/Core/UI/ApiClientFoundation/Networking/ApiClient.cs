/*
 * Creates per-request builders that all share one cluster client, auth token, client version, log
 * and user-info provider. The three constructors differ only in where the cluster client comes
 * from: a fixed base URI, Singular discovery by zone and service name, or a client supplied by the
 * caller. The first two also set up the universal transport and distributed tracing. Each Create
 * method returns a new RequestBuilder for one HTTP verb, so query, header and body state belong to
 * one request only. Logging falls back to the global provider and is tagged with a context name
 * and tracing properties.
 */
using System;
using System.Net.Http;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Topology;
using Vostok.Clusterclient.Singular;
using Vostok.Clusterclient.Transport;
using Vostok.Logging.Abstractions;
using Vostok.Logging.Tracing;
using Vostok.Telemetry.Kontur;
using Vostok.Tracing.Abstractions;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking
{
    public class ApiClient : IApiRequestBuilderFactory
    {
        private readonly Guid authToken;
        private readonly IClusterClient clusterClient;
        private readonly string clientVersion;
        private readonly ILog log;
        private readonly bool enableDebugLog;
        private readonly IUserInfoProvider userInfoProvider;

        public ApiClient(string baseUri, Guid authToken, string clientVersion = "unknown", ILog log = null, bool enableDebugLog = false, IUserInfoProvider userInfoProvider = null)
        {
            this.authToken = authToken;
            this.clientVersion = clientVersion;
            this.enableDebugLog = enableDebugLog;
            this.userInfoProvider = userInfoProvider;
            this.log = ConfigureLog(log);
            // The setup delegate captures baseUri. A malformed URI string makes new Uri throw
            // UriFormatException when the delegate runs.
            clusterClient = new ClusterClient(this.log, setup => SetupWithStaticUrl(setup, baseUri));
        }

        public ApiClient(string serviceName, string zone, Guid authToken, string clientVersion = "unknown", ILog log = null, bool enableDebugLog = false, IUserInfoProvider userInfoProvider = null)
        {
            this.authToken = authToken;
            this.enableDebugLog = enableDebugLog;
            this.userInfoProvider = userInfoProvider;
            this.clientVersion = clientVersion;
            // The log context here is the service name followed by " Client"; for service name X
            // it is "X Client". The other constructors use the default context.
            this.log = ConfigureLog(log, $"{serviceName} Client");
            clusterClient = new ClusterClient(this.log, setup => SetupWithSingular(setup, zone, serviceName));
        }

        public ApiClient(Guid authToken, IClusterClient clusterClient, string clientVersion = "unknown", ILog log = null, bool enableDebugLog = false, IUserInfoProvider userInfoProvider = null)
        {
            this.authToken = authToken;
            this.enableDebugLog = enableDebugLog;
            this.userInfoProvider = userInfoProvider;
            this.clientVersion = clientVersion;
            this.log = ConfigureLog(log);
            // The supplied client is used as it is; no transport, topology or tracing setup is
            // applied to it here.
            this.clusterClient = clusterClient;
        }

        public IApiRequestBuilder CreateGet(string path, string accept)
        {
            return new RequestBuilder(HttpMethod.Get, path, authToken, accept,
                                      clusterClient, clientVersion, log, enableDebugLog, userInfoProvider);
        }

        public IApiRequestBuilder CreatePost(string path, string accept)
        {
            return new RequestBuilder(HttpMethod.Post, path, authToken, accept,
                                      clusterClient, clientVersion, log, enableDebugLog, userInfoProvider);
        }

        public IApiRequestBuilder CreatePut(string path, string accept)
        {
            return new RequestBuilder(HttpMethod.Put, path, authToken, accept,
                                      clusterClient, clientVersion, log, enableDebugLog, userInfoProvider);
        }

        public IApiRequestBuilder CreatePatch(string path, string accept)
        {
            // PATCH is created from its method name rather than taken from a static HttpMethod
            // property.
            return new RequestBuilder(new HttpMethod("PATCH"), path, authToken,
                accept, clusterClient, clientVersion, log, enableDebugLog, userInfoProvider);
        }

        public IApiRequestBuilder CreateDelete(string path, string accept)
        {
            return new RequestBuilder(HttpMethod.Delete, path, authToken, accept,
                                      clusterClient, clientVersion, log, enableDebugLog, userInfoProvider);
        }

        private static void SetupWithStaticUrl(IClusterClientConfiguration configuration, string baseUri)
        {
            // FixedClusterProvider limits the cluster to the single replica at baseUri.
            configuration.ClusterProvider = new FixedClusterProvider(new Uri(baseUri));
            configuration.SetupUniversalTransport();
            configuration.SetupDistributedKonturTracing();
        }

        private static void SetupWithSingular(IClusterClientConfiguration configuration, string zone, string serviceName)
        {
            // Replica discovery for this client is handed to Singular, using the given zone and
            // service name.
            configuration.SetupSingular(new SingularClientSettings(zone, serviceName));
            configuration.SetupUniversalTransport();
            configuration.SetupDistributedKonturTracing();
        }

        private static ILog ConfigureLog(ILog log, string context = null)
        {
#pragma warning disable CA1062 // Возможно отсутствует проверка на значение null у аргументов
            // Uses the passed log, or LogProvider.Get() when it is null, then sets the context
            // (defaulting to "Billing Client") and adds tracing properties from
            // KonturTracerProvider.Get(null).
            return (log ?? LogProvider.Get()).ForContext(context ?? "Billing Client").WithTracingProperties(KonturTracerProvider.Get(null));
#pragma warning restore CA1062 // Возможно отсутствует проверка на значение null у аргументов
        }
    }
}
