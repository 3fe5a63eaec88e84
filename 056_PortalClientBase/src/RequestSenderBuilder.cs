/*
 * Builds a RequestSender whose cluster client configuration is assembled from options collected
 * through fluent calls. One of three factories picks the topology mode: service discovery
 * (optionally Singular), a fixed external URL, or an external URL looked up through the Alwiss
 * client by a service key. The With* methods only store values in private fields. Build makes the
 * request body filler and result extractor at once, and hands GetClusterClient to a
 * RepeatableLazy. GetSetup turns the stored fields into one ordered ClusterClientSetup chain:
 * minimal transport settings, tracing, topology and replica ordering, request transforms, and then
 * retry, strategy and timeout overrides.
 */
using Kontur.Api.Client.Vostok.Extensions;
using Portal.Client.Base.Authentication;
using Portal.Client.Base.Helpers;
using Portal.Client.Base.Identification;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Vostok.Clusterclient.Context;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Modules;
using Vostok.Clusterclient.Core.Misc;
using Vostok.Clusterclient.Core.Ordering;
using Vostok.Clusterclient.Core.Ordering.Weighed;
using Vostok.Clusterclient.Core.Retry;
using Vostok.Clusterclient.Core.Strategies;
using Vostok.Clusterclient.Core.Topology;
using Vostok.Clusterclient.Core.Transforms;
using Vostok.ClusterClient.Datacenters;
using Vostok.Clusterclient.Singular;
using Vostok.Clusterclient.Topology.SD;
using Vostok.Clusterclient.Snitch;
using Vostok.Clusterclient.Transport;
using Vostok.Datacenters.Kontur;
using Vostok.Logging.Abstractions;
using Vostok.ServiceDiscovery.Kontur;
using Vostok.Telemetry.Kontur;
using Vostok.Logging.Tracing;


namespace Portal.Client.Base
{
    public class RequestSenderBuilder
    {
        /// <summary>
        /// Only StartForExternal assigns this. GetSetup calls it only when wannaAlwiss is true, so
        /// in the other two modes it stays null.
        /// </summary>
        internal IAlwissClient Alwiss;

        /// <summary>
        /// The same log goes to the ClusterClient, the datacenter and service locator providers,
        /// and the login-and-password transform. It defaults to SilentLog until WithClientLog
        /// replaces it.
        /// </summary>
        public ILog Log = new SilentLog();
        /// <summary>
        /// A caller-supplied setup that runs before every step GetSetup appends. Any property it
        /// sets can be overwritten by those later steps.
        /// </summary>
        public ClusterClientSetup Setup;

        /// <summary>
        /// Non-null by default, so GetSetup sets DefaultRequestStrategy to a single-replica
        /// strategy unless a caller replaces it. Passing null to WithDefaultRequestStrategy skips
        /// that step entirely.
        /// </summary>
        private IRequestStrategy defaultRequestStrategy = new SingleReplicaRequestStrategy();
        /// <summary>
        /// Used only in the external-URL and Alwiss branch, where it is enforced through a request
        /// module.
        /// </summary>
        private IRequestStrategy externalRequestStrategy = Strategy.SingleReplica;

        /// <summary>
        /// Serves both as the cluster client's DefaultTimeout and as the timeout for the Alwiss
        /// topology lookup. Null leaves the client's own default in place.
        /// </summary>
        private TimeSpan? timeout;

        private ClusterClientSetup customMinimalSetup;
        /// <summary>
        /// Not configurable from outside. GetSetup resets it to the default ordering on every call
        /// and then extends it, so modifiers do not pile up across calls.
        /// </summary>
        private Action<IWeighedReplicaOrderingBuilder> replicaOrdering;

        /// <summary>
        /// Build passes the serializer to both factory functions below. Set it before Build, or the
        /// filler and extractor will use the JSON default.
        /// </summary>
        private IContentSerializer contentSerializer = Helpers.JsonContentSerializer.Instance;
        private Func<IContentSerializer, IClusterResultExtractor> getClusterResultExtractorFunc = serializer => new ClusterResultExtractor(serializer);
        private Func<IContentSerializer, IRequestBodyFiller> getRequestBodyFillerFunc = serializer => new RequestBodyFiller(serializer);

        /// <summary>
        /// Keyed by header name, so repeated calls with the same name keep only the last value.
        /// </summary>
        private readonly Dictionary<string, string> additionalHeaders = new Dictionary<string, string>();
        private IRetryPolicy defaultRetryPolicy;
        private IRetryStrategy defaultRetryStrategy;

        /// <summary>
        /// Read only in the service-discovery branch. It chooses Singular over the plain service
        /// discovery topology.
        /// </summary>
        private bool wannaSingular;
        private string sdTopologyName;
        private string sdEnvironment;

        /// <summary>
        /// Set by StartNew(Uri). In Alwiss mode it is overwritten by the looked-up URL each time
        /// GetSetup runs.
        /// </summary>
        private Uri externalUrl;
        private Uri authExternalUri;

        private bool wannaAlwiss;
        private bool isKonturEnvironment;
        private string alwissTopologyKey;
        private Uri alwissUri;
        private bool wannaDistributedContext;

        /// <summary>
        /// True by default, so internal topologies get the local-datacenter boost unless
        /// WithDisabledLocalDatacentersWeightBoost is called.
        /// </summary>
        private bool wannaLocalDatacentersWeightBoost = true;

        private Func<Task<string>> getServiceNameTaskFunc;

        private Func<Task<string>> getApiKeyTaskFunc;

        private Func<Task<string>> getSessionIdTaskFunc;
        private Func<Task<string>> getLoginTaskFunc;
        private Func<Task<string>> getPasswordTaskFunc;
        /// <summary>
        /// Default rule: stream the response when its size is unknown (null) or at least 10240. For
        /// example, 20000 streams and 5000 is buffered.
        /// </summary>
        private Predicate<long?> wannaStreamResponseBody = CreateWannaStreamResponseBodyFunc();
            
        private RequestSenderBuilder()
        {
        }

        /// <summary>
        /// Service-discovery mode. isKonturEnvironment = true makes WithClientLog add tracing
        /// properties and makes GetSetup add Kontur distributed tracing.
        /// </summary>
        public static RequestSenderBuilder StartNew(string sdTopologyName, string sdEnvironment = "default", bool wannaSingular = false) =>
            new RequestSenderBuilder {sdEnvironment = sdEnvironment, sdTopologyName = sdTopologyName, wannaSingular = wannaSingular, isKonturEnvironment = true};

        /// <summary>
        /// Fixed-URL mode. The URL is used as the only replica, and Kontur tracing is left off.
        /// </summary>
        public static RequestSenderBuilder StartNew(Uri externalUrl) =>
            new RequestSenderBuilder {externalUrl = externalUrl, isKonturEnvironment = false};

        /// <summary>
        /// Alwiss mode. The external URL is not known here; GetSetup fetches it by serviceKey from
        /// alwissUri. Kontur tracing is off as well.
        /// </summary>
        public static RequestSenderBuilder StartForExternal(Uri alwissUri, string serviceKey) =>
            new RequestSenderBuilder {wannaAlwiss = true, alwissUri = alwissUri, alwissTopologyKey = serviceKey, isKonturEnvironment = false, Alwiss = new AlwissClient()};

        public RequestSenderBuilder WithClientLog(ILog log)
        {
            // Depends on isKonturEnvironment, which a factory always sets first because the
            // constructor is private.
            Log = isKonturEnvironment ? log.WithTracingProperties(KonturTracerProvider.Get()) : log;
            return this;
        }

        public RequestSenderBuilder WithDefaultTimeout(TimeSpan timeout)
        {
            this.timeout = timeout;
            return this;
        }

        public RequestSenderBuilder WithDefaultRequestStrategy(IRequestStrategy defaultRequestStrategy)
        {
            this.defaultRequestStrategy = defaultRequestStrategy;
            return this;
        }

        public RequestSenderBuilder WithDefaultRetryPolicy(IRetryPolicy defaultRetryPolicy)
        {
            this.defaultRetryPolicy = defaultRetryPolicy;
            return this;
        }
            
        public RequestSenderBuilder WithDefaultRetryStrategy(IRetryStrategy defaultRetryStrategy)
        {
            this.defaultRetryStrategy = defaultRetryStrategy;
            return this;
        }

        public RequestSenderBuilder WithExternalRequestStrategy(IRequestStrategy externalRequestStrategy)
        {
            this.externalRequestStrategy = externalRequestStrategy;
            return this;
        }

        public RequestSenderBuilder WithCustomClusterResultExtractor(IClusterResultExtractor clusterResultExtractor)
        {
            // The serializer argument is ignored, so a custom content serializer does not reach
            // this extractor.
            getClusterResultExtractorFunc = (_) => clusterResultExtractor; 
            return this;
        }
            
        public RequestSenderBuilder WithCustomClusterResultExtractor(Func<IContentSerializer, IClusterResultExtractor> getClusterResultExtractorFunc)
        {
            this.getClusterResultExtractorFunc = getClusterResultExtractorFunc;
            return this;
        }

        public RequestSenderBuilder WithCustomRequestBodyFiller(IRequestBodyFiller requestBodyFiller)
        {
            // As with the extractor, the content serializer is ignored for a filler given this
            // way.
            getRequestBodyFillerFunc = (_) => requestBodyFiller;
            return this;
        }
            
        public RequestSenderBuilder WithCustomRequestBodyFiller(Func<IContentSerializer, IRequestBodyFiller> getRequestBodyFillerFunc)
        {
            this.getRequestBodyFillerFunc = getRequestBodyFillerFunc;
            return this;
        }

        public RequestSenderBuilder WithCustomContentSerializer(IContentSerializer contentSerializer)
        {
            this.contentSerializer = contentSerializer;
            return this;
        }
        
        public RequestSenderBuilder WithCustomRequestHeader(string name, string value)
        {
            // The indexer adds a new header or replaces an earlier value for the same name.
            additionalHeaders[name] = value;
            return this;
        }
        
        public RequestSenderBuilder WithDistributedContext()
        {
            wannaDistributedContext = true;
            return this;
        }

        public RequestSenderBuilder WithDisabledLocalDatacentersWeightBoost()
        {
            wannaLocalDatacentersWeightBoost = false;
            return this;
        }

        public RequestSenderBuilder WithCustomMinimumBodySizeToStream(long minimumBodySizeToStream)
        {
            // Replaces the default threshold. With 1024, a 2048-byte body streams, a 512-byte body
            // is buffered, and a body of unknown size streams.
            wannaStreamResponseBody = CreateWannaStreamResponseBodyFunc(minimumBodySizeToStream);
            return this;
        }

        public RequestSenderBuilder WithCustomMinimumBodySizeToStream(Predicate<long?> useResponseStreamingFunc)
        {
            wannaStreamResponseBody = useResponseStreamingFunc;
            return this;
        }
        
        public RequestSenderBuilder WithCustomMinimalSetup(ClusterClientSetup setup)
        {
            // Takes the place of GetMinimalSetup entirely. The streaming predicate, URL
            // deduplication and three-replica cap are then lost unless this setup sets them
            // itself.
            customMinimalSetup = setup;
            return this;
        }

        [Obsolete("Этот метод устарел, используйте библиотеку Portal.Client.Base.Auth и extension - WithPortalAuthentication")]
        public RequestSenderBuilder WithAsyncApiKeyAuthentication(Func<Task<string>> getApiKeyTaskFunc)
        {
            this.getApiKeyTaskFunc = getApiKeyTaskFunc;
            return this;
        }

        [Obsolete("Этот метод устарел, используйте библиотеку Portal.Client.Base.Auth и extension - WithPortalAuthentication")]
        public RequestSenderBuilder WithApiKeyAuthentication(Func<string> getApiKeyFunc)
        {
            // Each call of the stored function starts the synchronous delegate as a new task on
            // the default scheduler.
            getApiKeyTaskFunc = () => Task.Factory.StartNew(getApiKeyFunc);
            return this;
        }

        [Obsolete("Этот метод устарел, используйте библиотеку Portal.Client.Base.Auth и extension - WithPortalAuthentication")]
        public RequestSenderBuilder WithApiKeyAuthentication(string apiKey)
        {
            // Wraps the constant key in a completed task, so every request reads the same value.
            getApiKeyTaskFunc = async () => await Task.FromResult(apiKey).ConfigureAwait(false);
            return this;
        }

        public RequestSenderBuilder WithAsyncServiceNameIdentification(Func<Task<string>> getServiceNameTaskFunc)
        {
            this.getServiceNameTaskFunc = getServiceNameTaskFunc;
            return this;
        }

        public RequestSenderBuilder WithServiceNameIdentification(Func<string> getServiceNameFunc)
        {
            // The synchronous name provider runs in a new task each time the transform asks for
            // the name.
            getServiceNameTaskFunc = () => Task.Factory.StartNew(getServiceNameFunc);
            return this;
        }

        public RequestSenderBuilder WithServiceNameIdentification(string serviceName)
        {
            // Wraps the fixed service name in an already-completed task.
            getServiceNameTaskFunc = async () => await Task.FromResult(serviceName).ConfigureAwait(false);
            return this;
        }

        [Obsolete("Этот метод устарел, используйте библиотеку Portal.Client.Base.Auth и extension - WithPortalAuthentication")]
        public RequestSenderBuilder WithSessionAuthentication(string sessionId)
        {
            // A fixed session id. GetSetup uses it only when no login-and-password pair is
            // configured.
            getSessionIdTaskFunc = async() => await Task.FromResult(sessionId).ConfigureAwait(false);
            return this;
        }
        
        [Obsolete("Этот метод устарел, используйте библиотеку Portal.Client.Base.Auth и extension - WithPortalAuthentication")]
        public RequestSenderBuilder WithSessionAuthentication(Func<string> getSessionIdFunc)
        {
            getSessionIdTaskFunc = () => Task.Factory.StartNew(getSessionIdFunc);
            return this;
        }

        [Obsolete("Этот метод устарел, используйте библиотеку Portal.Client.Base.Auth и extension - WithPortalAuthentication")]
        public RequestSenderBuilder WithAsyncSessionAuthentication(Func<Task<string>> getSessionIdTaskFunc)
        {
            this.getSessionIdTaskFunc = getSessionIdTaskFunc;
            return this;
        }
        
        [Obsolete("Этот метод устарел, используйте библиотеку Portal.Client.Base.Auth и extension - WithPortalAuthentication")]
        public RequestSenderBuilder WithSessionAuthentication(string login, string password)
        {
            // Login and password must both be set before GetSetup adds the login transform.
            // Together they take priority over any session id.
            getLoginTaskFunc = async() => await Task.FromResult(login).ConfigureAwait(false);
            getPasswordTaskFunc = async() => await Task.FromResult(password).ConfigureAwait(false);
            return this;
        }
        
        [Obsolete("Этот метод устарел, используйте библиотеку Portal.Client.Base.Auth и extension - WithPortalAuthentication")]
        public RequestSenderBuilder WithSessionAuthentication(Func<string> getLoginFunc, Func<string> getPasswordFunc)
        {
            getLoginTaskFunc = () => Task.Factory.StartNew(getLoginFunc);
            getPasswordTaskFunc = () => Task.Factory.StartNew(getPasswordFunc);
            return this;
        }
        
        [Obsolete("Этот метод устарел, используйте библиотеку Portal.Client.Base.Auth и extension - WithPortalAuthentication")]
        public RequestSenderBuilder WithAsyncSessionAuthentication(Func<Task<string>> getLoginTaskFunc,
            Func<Task<string>> getPasswordTaskFunc)
        {
            this.getLoginTaskFunc = getLoginTaskFunc;
            this.getPasswordTaskFunc = getPasswordTaskFunc;
            return this;
        }
        
        [Obsolete("Этот метод устарел, используйте библиотеку Portal.Client.Base.Auth и extension - WithPortalAuthentication")]
        public RequestSenderBuilder WithAuthExternalUrl(Uri authExternalUri)
        {
            // Read only when a login-and-password pair is configured. It selects the transform
            // constructor that takes this URI.
            this.authExternalUri = authExternalUri;
            return this;
        }
        
        public RequestSender Build()
        {
            // Cluster client creation, including any Alwiss network call, is deferred into
            // RepeatableLazy rather than done inside Build.
            var clusterClient = new RepeatableLazy<IClusterClient>(async () => await GetClusterClient(this).ConfigureAwait(false));
            // Both factory functions run here, so the serializer, filler and extractor options
            // must be set before Build.
            return new RequestSender(clusterClient, new ReflectionRequestBuilder(getRequestBodyFillerFunc(contentSerializer)), getClusterResultExtractorFunc(contentSerializer));
        }

        private static async Task<IClusterClient> GetClusterClient(RequestSenderBuilder senderBuilder)
        {
            var setup = await GetSetup(senderBuilder).ConfigureAwait(false);
            // The setup chain is complete at this point, and the ClusterClient runs it with the
            // builder's current Log.
            return new ClusterClient(senderBuilder.Log, setup);
        }

        private static async Task<ClusterClientSetup> GetSetup(RequestSenderBuilder senderBuilder)
        {
            // Setup is public and may already hold a caller's delegate; every step here is
            // appended after it. Because ClusterClientSetup is a multicast delegate run in order,
            // a later step overwrites any property an earlier one set. This method also writes
            // back into some builder fields, but its steps go to a local copy, not to Setup.
            var setup = senderBuilder.Setup;
            setup += senderBuilder.customMinimalSetup ?? senderBuilder.GetMinimalSetup();

            if (senderBuilder.wannaDistributedContext)
                setup += config => config.SetupDistributedContext();

            if (senderBuilder.isKonturEnvironment)
                setup += config => config.SetupDistributedKonturTracing(null);

            // Starting from a fresh default keeps modifiers from an earlier GetSetup call from
            // being added again.
            senderBuilder.replicaOrdering = GetDefaultReplicaOrdering();

            // The external branch is taken when either a fixed URL or an Alwiss URI was given by a
            // factory; otherwise service discovery is used.
            if (senderBuilder.externalUrl != null || senderBuilder.alwissUri != null)
            {
                if (senderBuilder.wannaAlwiss)
                {
                    // The lookup result replaces externalUrl, which the fixed cluster provider
                    // below then reads.
                    var alwissResponse = await senderBuilder.Alwiss.GetExternalTopologyUris(senderBuilder.alwissUri, senderBuilder.timeout).ConfigureAwait(false);
                    var topologies = alwissResponse.Response;
                    senderBuilder.externalUrl = new Uri(topologies[senderBuilder.alwissTopologyKey]);
                }

                // Sets up a single fixed replica with the external request strategy and as-is
                // ordering, since there are no datacenters or service discovery to weigh.
                setup += config =>
                {
                    config.ClusterProvider = new FixedClusterProvider(senderBuilder.externalUrl);
                    config.AddRequestModule(new EnforceRequestStrategyModule(senderBuilder.externalRequestStrategy), RequestModule.RequestTransformation, ModulePosition.Before);
                    // Asks for a retry when there are no results yet or when no result was
                    // accepted. For example, two rejected results lead to another attempt.
                    config.RetryPolicy = new AdHocRetryPolicy(
                        (request, parameters, results) =>
                            results.Count == 0 || results.All(result => result.Verdict != ResponseVerdict.Accept)
                    );
                    // ImmediateRetryStrategy receives 3. defaultRetryPolicy and
                    // defaultRetryStrategy, if set, are appended later and replace both of these
                    // settings.
                    config.RetryStrategy = new ImmediateRetryStrategy(3);
                    config.ReplicaOrdering = new AsIsReplicaOrdering();
                };
            }
            else
            {
                // Appended after the default adaptive-health modifier. The datacenter set is
                // fetched when the ordering builder runs, not here.
                senderBuilder.replicaOrdering += builder =>
                {
                    var datacenters = KonturDatacentersProvider.Get(senderBuilder.Log);
                    if (senderBuilder.wannaLocalDatacentersWeightBoost)
                    {
                        // The arguments 5 and 0.3 are passed to the boost modifier as they stand.
                        builder.SetupBoostLocalDatacentersWeightModifier(datacenters, 5, 0.3);
                    }

                    builder.SetupAvoidInactiveDatacentersWeightModifier(datacenters);
                };

                // Singular mode always enforces Sequential1 through a module inserted before
                // request transformation, whatever default strategy is set.
                if (senderBuilder.wannaSingular)
                {
                    setup += config =>
                    {
                        config.SetupSingular(new SingularClientSettings(senderBuilder.sdEnvironment, senderBuilder.sdTopologyName));
                        config.AddRequestModule(
                            new EnforceRequestStrategyModule(Strategy.Sequential1),
                            RequestModule.RequestTransformation,
                            ModulePosition.Before);
                    };
                }
                else
                {
                    // The locator is fetched once here and shared by the topology setup and the
                    // snitch modifier.
                    var locator = ServiceLocatorProvider.Get(senderBuilder.Log);
                    setup += config => config.SetupServiceDiscoveryTopology(locator, senderBuilder.sdEnvironment, senderBuilder.sdTopologyName);
                    // The snitch modifier is placed first, so the order becomes snitch, adaptive
                    // health, local boost, and then avoid inactive datacenters.
                    senderBuilder.replicaOrdering = new Action<IWeighedReplicaOrderingBuilder>(builder => builder.SetupSnitchWeightModifier(locator, senderBuilder.sdEnvironment, senderBuilder.sdTopologyName)) + senderBuilder.replicaOrdering;
                }
                
                // Throttling and budgeting are applied only to internal topologies, never to the
                // external branch.
                setup += GetDefaultInternalSetup();
                // The lambda reads replicaOrdering when the setup runs, so it uses the chain built
                // above.
                setup += config => config.SetupWeighedReplicaOrdering(senderBuilder.replicaOrdering);
            }

            // Transforms are added in this order: API key, service name, extra headers, then
            // session auth.
            if (senderBuilder.getApiKeyTaskFunc != null)
                setup += config => config.AddRequestTransform(new ApiKeyTransform(senderBuilder.getApiKeyTaskFunc));

            if (senderBuilder.getServiceNameTaskFunc != null)
                setup += config => config.AddRequestTransform(new ServiceNameTransform(senderBuilder.getServiceNameTaskFunc));

            if (senderBuilder.additionalHeaders.Count > 0)
                setup += config => config.AddRequestTransform(new RequestAdditionalHeadersFiller(senderBuilder.additionalHeaders));

            // Added after the topology branches, so a caller's retry policy replaces the external
            // branch's accept-based policy.
            if (senderBuilder.defaultRetryPolicy != null)
                setup += config => config.RetryPolicy = senderBuilder.defaultRetryPolicy;

            if (senderBuilder.defaultRetryStrategy != null)
                setup += config => config.RetryStrategy = senderBuilder.defaultRetryStrategy;

            // Both login and password functions are required; with only one of them, the code
            // falls through to the session-id check.
            if (senderBuilder.getLoginTaskFunc != null && senderBuilder.getPasswordTaskFunc != null)
            {
                // Only the transform's constructor differs; both forms also receive the API key
                // function, which may be null.
                if (senderBuilder.authExternalUri != null)
                    setup += config => config.AddRequestTransform(new LoginAndPasswordSessionTransform(
                        senderBuilder.getLoginTaskFunc,
                        senderBuilder.getPasswordTaskFunc,
                        senderBuilder.getApiKeyTaskFunc,
                        senderBuilder.authExternalUri,
                        senderBuilder.Log));
                else
                    setup += config => config.AddRequestTransform(new LoginAndPasswordSessionTransform(
                        senderBuilder.getLoginTaskFunc,
                        senderBuilder.getPasswordTaskFunc,
                        senderBuilder.getApiKeyTaskFunc,
                        senderBuilder.Log));
            }
            else if (senderBuilder.getSessionIdTaskFunc != null)
                setup += config => config.AddRequestTransform(new SessionTransform(senderBuilder.getSessionIdTaskFunc));

            // Runs last among the strategy settings. It sets the default strategy, while the
            // external and Singular modules enforce their own strategy.
            if (senderBuilder.defaultRequestStrategy != null)
                setup += config => config.DefaultRequestStrategy = senderBuilder.defaultRequestStrategy;

            // Applied last, so a timeout set through WithDefaultTimeout overrides any
            // DefaultTimeout set by the caller's Setup.
            if (senderBuilder.timeout != null)
                setup += config => config.DefaultTimeout = senderBuilder.timeout.Value;
            
            return setup;
        }

        /// <summary>
        /// An instance method, so the returned delegate reads wannaStreamResponseBody when the
        /// setup runs, after every With* call.
        /// </summary>
        private ClusterClientSetup GetMinimalSetup()
        {
            return config =>
            {
                var transportSettings = new UniversalTransportSettings
                {
                    UseResponseStreaming = wannaStreamResponseBody
                };
                config.SetupUniversalTransport(transportSettings);
                config.DeduplicateRequestUrl = true;
                // Limits a single request to three replicas in all modes.
                config.MaxReplicasUsedPerRequest = 3;
            };
        }

        /// <summary>
        /// Shared throttling and replica budgeting for the service-discovery topologies. The
        /// numeric arguments are passed to the library as they stand.
        /// </summary>
        private static ClusterClientSetup GetDefaultInternalSetup()
        {
            return config =>
            {
                config.SetupAdaptiveThrottling(
                    2, 30,
                    2, 0.8);
                config.SetupReplicaBudgeting(2, 30, 1.2);
            };
        }

        /// <summary>
        /// The base of every replica ordering. GetSetup extends it with datacenter and snitch
        /// modifiers in the internal modes.
        /// </summary>
        private static Action<IWeighedReplicaOrderingBuilder> GetDefaultReplicaOrdering()
        {
            return builder =>
                builder.AddAdaptiveHealthModifierWithLinearDecay(TimeSpan.FromMinutes(5), 1.5, 0.5, 0.001);
        }
        
        /// <summary>
        /// A size is streamed when it is null or greater than or equal to the threshold. For
        /// example, with the default, a 10240-byte body streams and a 10239-byte body is buffered.
        /// </summary>
        private static Predicate<long?> CreateWannaStreamResponseBodyFunc(long minimumBodySizeToStream = 10240)
        {
            return size => size == null || size >= minimumBodySizeToStream;
        }
    }
}
