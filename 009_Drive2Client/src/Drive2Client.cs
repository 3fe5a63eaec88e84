/*
 * Builds the client entry point by wiring one cluster client and one auth provider into the
 * document, view, newsfeed and partial-upload services. The static configuration provider reads
 * the external URL base and the download domain whitelist from two cluster config sources. Public
 * Get factories and the internal constructors all end in InternalCtor, which assigns every service
 * property. An explicit URI fixes the external URL base; without one, the base comes from
 * configuration. A caller-supplied whitelist delegate overrides the configured whitelist.
 */
using System;
using System.Collections.Generic;
using Drive2.Client.Core;
using Vostok.ClusterConfig.Client;
using Vostok.Clusterclient.Core;
using Vostok.Configuration.Abstractions;
using Vostok.Configuration.Sources.ClusterConfig;
using Vostok.Logging.Abstractions;
using Vostok.Logging.Tracing;
using Vostok.Telemetry.Kontur;

namespace Drive2.Client
{
    public class Drive2Client : IDrive2Client
    {
        /// <summary>
        /// Shared by all instances; ExternalUrlConfig and DomainWhitelistConfig are each bound to
        /// their own cluster config source.
        /// </summary>
        internal static readonly Vostok.Configuration.Abstractions.IConfigurationProvider ConfigurationProvider =
            ((Vostok.Configuration.Abstractions.IConfigurationProvider) Vostok.Configuration.ConfigurationProvider.Default)
                .WithSourceFor<ExternalUrlConfig>(
                    new ClusterConfigSource(new ClusterConfigSourceSettings(ClusterConfigClient.Default, "drive2/client-external-url"))
                )
                .WithSourceFor<DomainWhitelistConfig>(
                    new ClusterConfigSource(new ClusterConfigSourceSettings(ClusterConfigClient.Default, "drive2/client-domain-whitelist"))
                );

        /// <summary>
        /// A non-null uri is used both to build the cluster client and as the base for generated
        /// external URLs.
        /// </summary>
        public static IDrive2Client Get(
            Uri uri,
            IAuthProvider authProvider,
            ILog log,
            Func<IReadOnlyList<string>> getByUrlDownloadDomainWhitelist = null
        ) =>
            new Drive2Client(
                uri,
                authProvider,
                log,
                getByUrlDownloadDomainWhitelist
            );

        /// <summary>
        /// Passing null for the URI makes the external URL base come from the cluster config
        /// source.
        /// </summary>
        public static IDrive2Client Get(
            IAuthProvider authProvider,
            ILog log,
            Func<IReadOnlyList<string>> getByUrlDownloadDomainWhitelist = null
        ) =>
            new Drive2Client(
                null,
                authProvider,
                log,
                getByUrlDownloadDomainWhitelist
            );

        internal Drive2Client(
            Uri uri,
            IAuthProvider authProvider,
            ILog log,
            Func<IReadOnlyList<string>> getByUrlDownloadDomainWhitelist,
            string clientApplicationName = null,
            Func<int, byte[]> bufferFactory = null,
            string environmentName = null)
        {
            // Adds IDrive2Client context and tracing properties to the log before it is handed to
            // the cluster client factory.
            log = log
                .ForContext<IDrive2Client>()
                .WithTracingProperties(
                    KonturTracerProvider.Get(log)
                );

            var clusterClient =
                ClusterClientFactory.Get(uri, log, clientApplicationName, bufferFactory, environmentName);
            InternalCtor(uri, authProvider, clusterClient, getByUrlDownloadDomainWhitelist);
        }

        internal Drive2Client(
            Uri uri,
            IAuthProvider authProvider,
            ILog log
        )
        {
            log = log
                .ForContext<IDrive2Client>();

            // Local variant: the cluster client comes from a separate factory method, the log gets
            // no tracing properties, and a null whitelist delegate means the configured whitelist
            // is used.
            var clusterClient = ClusterClientFactory.GetForLocalDriveClient(uri, log);
            InternalCtor(uri, authProvider, clusterClient, null);
        }

        public IViews Views { get; private set; }
        public IDocuments Documents { get; private set; }
        public IPartialUploads PartialUploads { get; private set; }
        public INewsfeeds Newsfeeds { get; private set; }
        public IExternalUrlGenerator ExternalUrlGenerator { get; private set; }

        internal IClusterClient ClusterClient { get; private set; }

        internal void InternalCtor(
            Uri uri,
            IAuthProvider authProvider,
            IClusterClient clusterClient,
            Func<IReadOnlyList<string>> getByUrlDownloadDomainWhitelist)
        {
            // Assigned first, because the service constructors below read this property.
            this.ClusterClient = clusterClient;

            // Chooses the external URL base: a user URI if one was given, otherwise the value from
            // cluster configuration.
            var uriBaseProvider = uri != null
                ? (IExternalUrlBaseProvider) new UserExternalUrlBaseProvider(uri)
                : new ClusterConfigExternalUrlBaseProvider(ConfigurationProvider);

            this.ExternalUrlGenerator = new ExternalUrlGenerator(uriBaseProvider);

            // When no whitelist delegate is supplied, the fallback lambda reads the configuration
            // each time it is invoked rather than once here.
            Documents = new Documents(
                authProvider,
                this.ClusterClient,
                new UserUrlProcessor(
                    new UserUrlValidator(getByUrlDownloadDomainWhitelist ?? (() => ConfigurationProvider.Get<DomainWhitelistConfig>().whitelistedDomains))
                )
            );
            Views = new Views(
                authProvider,
                ClusterClient
            );
            Newsfeeds = new Newsfeeds(
                authProvider,
                ClusterClient
            );
            PartialUploads = new PartialUploads(
                authProvider,
                ClusterClient
            );
        }
    }
}
