using System;
using System.Linq;
using Vostok.Clusterclient.Core;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Ordering;
using Vostok.Clusterclient.Core.Ordering.Storage;
using Vostok.Clusterclient.Core.Ordering.Weighed;
using Vostok.Clusterclient.Core.Retry;
using Vostok.Clusterclient.Core.Strategies;
using Vostok.Clusterclient.Core.Topology;
using Vostok.Clusterclient.Topology.SD;
using Vostok.Clusterclient.Transport;
using Vostok.ClusterClient.Datacenters;
using Vostok.Clusterclient.Snitch;
using Vostok.Datacenters;
using Vostok.Datacenters.Kontur;
using Vostok.Logging.Abstractions;
using Vostok.Logging.Tracing;
using Vostok.ServiceDiscovery.Abstractions;
using Vostok.ServiceDiscovery.Kontur;
using Vostok.Telemetry.Kontur;

namespace Portal.OpenIdConnect.Client.Internal.Factories
{
	internal static class ClusterClientFactory
	{
		private const string ServiceName = "OpenIdConnect.Service";
		private const string SdEnvironment = "default";

		public static IClusterClient GetClusterClient(
			ILog log,
			Action<IClusterClientConfiguration> postConfigureAction = null)
		{
			// The core setup is added first so the internal setup, and its post-configure action,
			// can override its values.
			var clusterClientSetup = GetSetupCore();

			var locator = ServiceLocatorProvider.Get();
			// Ordering is built as a deferred action; datacenters are resolved only when the
			// ordering builder runs.
			var replicaOrdeting = GetReplicaOrdering(locator, log);

			clusterClientSetup += GetInternalSetup(locator, replicaOrdeting, postConfigureAction);

			return new ClusterClient(log.WithTracingProperties(KonturTracerProvider.Get()), clusterClientSetup);
		}

		public static IClusterClient GetClusterClient(
			ILog log,
			Uri externalUri,
			Action<IClusterClientConfiguration> postConfigureAction = null
		)
		{
			ClusterClientSetup clusterClientSetup = GetSetupCore();

			clusterClientSetup += GetExternalSetup(externalUri, postConfigureAction);

			return new ClusterClient(log.WithTracingProperties(KonturTracerProvider.Get()), clusterClientSetup);
		}

		private static ClusterClientSetup GetSetupCore()
		{
			return clientConfig =>
			{
				// Note: проставляем транспорт (необходим для ClusterClient)
				clientConfig.SetupUniversalTransport();

				// Note: Проставляем распределённый трейсинг. При таком подходе
				// телеметрия запросов из кластерклиента будет попадать в Prometheus, что позволит дашбордам мониторинга
				// корректно считать RPS, timings, ошибки и прочее
				clientConfig.SetupDistributedKonturTracing();
				
				// Note: Переносим логику maxReplicasUsedPerRequest из Portal.OpenIdConnect.Client.OpenIdConnectClient
				// up to 3 replicas are requested
				clientConfig.MaxReplicasUsedPerRequest = 3;
			};
		}
		
		private static ClusterClientSetup GetExternalSetup(Uri externalUrl, Action<IClusterClientConfiguration> postConfigureAction = null)
		{
			return config =>
			{
				// A single fixed address: one replica per attempt, retried up to three times until
				// a response is accepted.
				config.DefaultRequestStrategy = Strategy.SingleReplica;
				config.ClusterProvider = new FixedClusterProvider(externalUrl);

				// wait for 1st success response or all replicas failed
				config.RetryPolicy = new AdHocRetryPolicy(
					(_, requestParameters, results)
						=> results.Count == 0 || results.All(result => result.Verdict != ResponseVerdict.Accept
					)
				);

				// allow up to 3 attempts
				config.RetryStrategy = new ImmediateRetryStrategy(3);

				// keep replicas OIDC client provided with
				config.ReplicaOrdering = new AsIsReplicaOrdering();

				// Note: Вызывается в последнюю очередь, можно переопределить, поменять таймаут и т.д.
				postConfigureAction?.Invoke(config);
			};
		}
		private static ClusterClientSetup GetInternalSetup(
			IServiceLocator locator,
			Action<IWeighedReplicaOrderingBuilder> replicaOrdering,
			Action<IClusterClientConfiguration> postConfigureAction = null
		)
		{
			return config =>
			{
				//Note: Имя сервиса, к которому обращаемся
				config.TargetServiceName = ServiceName;

				// Note: Задаём параметры сервис дискавери
				config.SetupServiceDiscoveryTopology(
					locator,
					SdEnvironment,
					ServiceName
				);

				// Note: Проставляем выделенный Builder для взвешивания реплик (ReplicaOrderingBuilder)
				config.SetupWeighedReplicaOrdering(replicaOrdering);

				// Note: Проставляем текущие параметры AdaptiveThrottling.
				config.SetupAdaptiveThrottling(2, 30, 2, 0.8);

				config.SetupReplicaBudgeting(2, 30, 1.2);

				// Global scope shares replica health and weights across all clients in the process
				// instead of per instance.
				config.ReplicaStorageScope = ReplicaStorageScope.Global;

				// Note: Вызывается в последнюю очередь, можно переопределить, поменять таймаут и т.д.
				postConfigureAction?.Invoke(config);
			};
		}
		private static Action<IWeighedReplicaOrderingBuilder> GetReplicaOrdering(
			IServiceLocator locator,
			ILog log
		)
		{
			return builder =>
			{
				var datacenters = KonturDatacentersProvider.Get(log);

				// Note: Добавляем Snitching (AdaptiveHealth и пр.)
				builder.SetupSnitchWeightModifier(
					locator,
					SdEnvironment,
					ServiceName
				);

				// Note: Добавляем модификатор состояния здоровья реплик, который через 5 минут после отказа в
				// обслуживании реплики приведёт состояние здоровья реплики к идеальному.
				builder.AddAdaptiveHealthModifierWithLinearDecay(
					TimeSpan.FromMinutes(5),
					1.5,
					0.5,
					0.001
				);

				// Note: Добавляем модификатор, штрафующий реплики с отключённым дата-центром.
				builder.SetupAvoidInactiveDatacentersWeightModifier(datacenters);
			};
		}
	}
}
