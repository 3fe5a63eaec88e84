/*
 * Implements a web proxy whose address is picked at random from the replicas a cluster provider
 * returns. By default the provider is backed by service discovery under a fixed service name and
 * zone. The static constructor registers the custom authentication module once for the process,
 * and that module turns these credentials into request headers when a proxy challenges. Only the
 * Enigma credential type is accepted. IsBypassed uses an optional list of target hosts to decide,
 * per request, whether traffic goes through the proxy at all.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Portal.ClientEx.Enigma.Proxy.Internal;
using Vostok.Clusterclient.Core.Topology;
using Vostok.Clusterclient.Topology.SD;
using Vostok.Logging.Abstractions;
using Vostok.ServiceDiscovery.Kontur;

namespace Portal.ClientEx.Enigma.Proxy
{
    public class EnigmaProxy: IWebProxy
    {
        const string SdName = "Portal.Enigma.Proxy";
        const string SdZoneDefault = "default";
        private readonly IClusterProvider vostokTopologyProvider;
        private EnigmaProxyCredentials credentials;        
        private readonly List<Uri> targetHosts;
        /// <summary>
        /// Random is not thread-safe, so each thread gets its own instance. The seed mixes the tick
        /// count with the thread id so that threads starting in the same tick still get different
        /// sequences.
        /// </summary>
        private static readonly ThreadLocal<Random> RandomFactory;
        private static Random Random => RandomFactory.Value;

        static EnigmaProxy()
        {
            RandomFactory = new ThreadLocal<Random>(() => new Random(Environment.TickCount ^ Thread.CurrentThread.ManagedThreadId));
            AuthenticationManager.Register(new EnigmaAuthenticationModule());
        }

        /// <summary>
        /// Chains to the service-discovery constructor with a silent log and the default zone, then
        /// keeps the target list for IsBypassed.
        /// </summary>
        public EnigmaProxy(EnigmaProxyCredentials credentials, List<Uri> targetHosts) : this(credentials, new SilentLog())
        {
            this.targetHosts = targetHosts;
        }

        public EnigmaProxy(EnigmaProxyCredentials credentials, ILog log, string sdZone = null)
        {

            // A null log is replaced so the service locator and the cluster provider always
            // receive a usable log.
            if (log == null) log = new SilentLog();
            this.credentials = credentials;
            // A null zone falls back to "default". The provider resolves replicas of the fixed
            // service name in that zone.
            vostokTopologyProvider = new ServiceDiscoveryClusterProvider(ServiceLocatorProvider.Get(log), sdZone?? SdZoneDefault, SdName, log);
        }
       
        [Obsolete("При создании EnigmaProxy рекомендуется использовать ServiceDiscovery с дефолтной топологией")]
        public EnigmaProxy(EnigmaProxyCredentials credentials, IClusterProvider externalClusterProvider, List<Uri> targetHosts = null)
        {
            this.credentials = credentials;
            this.targetHosts = targetHosts;
            this.vostokTopologyProvider = externalClusterProvider;
        }

        /// <summary>
        /// Anything other than EnigmaProxyCredentials throws NotSupportedException naming its type.
        /// A null value also throws, because value.GetType() is reached.
        /// </summary>
        public ICredentials Credentials { get => credentials; set { if (value is EnigmaProxyCredentials) credentials = (EnigmaProxyCredentials)value; else throw new NotSupportedException(value.GetType().Name + " not supported. use EnigmaProxyCredentials"); } }

        public Uri GetProxy(Uri destination)
        {
            var replicas = vostokTopologyProvider.GetCluster();
            // A null or empty cluster throws ArgumentException. Otherwise each call draws a fresh
            // uniform index in [0, Count); for example, with 3 replicas it returns replica 0, 1 or
            // 2.
            if(replicas?.Count>0)
            {
                int index = Random.Next(0, replicas.Count);
                return replicas[index];
            }
            else
                throw new ArgumentException("replicas");
        }

        public bool IsBypassed(Uri host)
        {
            // With no target list, every URI whose scheme is not http bypasses the proxy, so https
            // goes direct. With a list, only URIs whose scheme and server match an entry are proxied.
            if (targetHosts == null)
            {
                return !host.Scheme.Equals("http", StringComparison.CurrentCultureIgnoreCase);
            }
            return !targetHosts.Exists(t => Uri.Compare(t, host, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0);
        }
    }
}
