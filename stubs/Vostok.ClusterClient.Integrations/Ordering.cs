// Stand-in for Vostok.ClusterClient.Snitch and Vostok.ClusterClient.Datacenters: replica weight modifiers.
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Ordering.Storage;
using Vostok.Clusterclient.Core.Ordering.Weighed;
using Vostok.Datacenters;
using Vostok.ServiceDiscovery.Abstractions;

namespace Vostok.Clusterclient.Snitch
{
    /// <summary>
    /// Replicas that service discovery no longer lists are weighted down; the others by their share of accepted
    /// answers, counted for all clients of the service in the process.
    /// </summary>
    public class SnitchWeightModifier : IReplicaWeightModifier
    {
        private readonly IServiceLocator locator;
        private readonly string environment;
        private readonly string application;
        private readonly ReplicaStorageProvider sharedStorage;

        public SnitchWeightModifier(IServiceLocator locator, string environment, string application)
        {
            this.locator = locator;
            this.environment = environment;
            this.application = application;
            sharedStorage = new ReplicaStorageProvider(ReplicaStorageScope.Global, $"snitch/{environment}/{application}");
        }

        public void Modify(Uri replica, IList<Uri> allReplicas, IReplicaStorageProvider storageProvider, Request request, RequestParameters parameters, ref double weight)
        {
            var listed = locator.Locate(environment, application)?.Replicas;
            if (listed != null && listed.Count > 0 && !listed.Contains(replica))
                weight *= 0.01;
            if (sharedStorage.Obtain<(int Accepted, int Total)>().TryGetValue(replica, out var counts) && counts.Total > 0)
                weight *= (counts.Accepted + 1.0) / (counts.Total + 1.0);
        }

        public void Learn(ReplicaResult result, IReplicaStorageProvider storageProvider) =>
            sharedStorage.Obtain<(int Accepted, int Total)>().AddOrUpdate(
                result.Replica,
                _ => (result.Verdict == ResponseVerdict.Accept ? 1 : 0, 1),
                (_, old) => (old.Accepted + (result.Verdict == ResponseVerdict.Accept ? 1 : 0), old.Total + 1));
    }

    public static class SnitchBuilderExtensions
    {
        public static void SetupSnitchWeightModifier(this IWeighedReplicaOrderingBuilder builder, IServiceLocator locator, string environment, string application) =>
            builder.AddModifier(new SnitchWeightModifier(locator, environment, application));
    }
}

namespace Vostok.ClusterClient.Datacenters
{
    /// <summary>Multiplies by boostMultiplier the weight (if at least minimumWeightForBoosting) of replicas in the local datacenter.</summary>
    public class BoostLocalDatacentersModifier : IReplicaWeightModifier
    {
        private readonly IDatacenters datacenters;
        private readonly double boostMultiplier;
        private readonly double minimumWeightForBoosting;

        public BoostLocalDatacentersModifier(IDatacenters datacenters, double boostMultiplier, double minimumWeightForBoosting)
        {
            this.datacenters = datacenters;
            this.boostMultiplier = boostMultiplier;
            this.minimumWeightForBoosting = minimumWeightForBoosting;
        }

        public void Modify(Uri replica, IList<Uri> allReplicas, IReplicaStorageProvider storageProvider, Request request, RequestParameters parameters, ref double weight)
        {
            var local = datacenters.GetLocalDatacenter();
            if (local != null && weight >= minimumWeightForBoosting && string.Equals(datacenters.GetDatacenter(replica.Host), local, StringComparison.OrdinalIgnoreCase))
                weight *= boostMultiplier;
        }

        public void Learn(ReplicaResult result, IReplicaStorageProvider storageProvider)
        {
        }
    }

    /// <summary>Replicas in a known but inactive datacenter get (almost) no weight.</summary>
    public class AvoidInactiveDatacentersModifier : IReplicaWeightModifier
    {
        private readonly IDatacenters datacenters;

        public AvoidInactiveDatacentersModifier(IDatacenters datacenters) => this.datacenters = datacenters;

        public void Modify(Uri replica, IList<Uri> allReplicas, IReplicaStorageProvider storageProvider, Request request, RequestParameters parameters, ref double weight)
        {
            var datacenter = datacenters.GetDatacenter(replica.Host);
            var active = datacenters.GetActiveDatacenters();
            if (datacenter != null && active.Count > 0 && !active.Contains(datacenter, StringComparer.OrdinalIgnoreCase))
                weight = 0;
        }

        public void Learn(ReplicaResult result, IReplicaStorageProvider storageProvider)
        {
        }
    }

    public static class DatacentersBuilderExtensions
    {
        public static void SetupBoostLocalDatacentersWeightModifier(this IWeighedReplicaOrderingBuilder builder, IDatacenters datacenters, double boostMultiplier, double minimumWeightForBoosting) =>
            builder.AddModifier(new BoostLocalDatacentersModifier(datacenters, boostMultiplier, minimumWeightForBoosting));

        public static void SetupAvoidInactiveDatacentersWeightModifier(this IWeighedReplicaOrderingBuilder builder, IDatacenters datacenters) =>
            builder.AddModifier(new AvoidInactiveDatacentersModifier(datacenters));
    }
}
