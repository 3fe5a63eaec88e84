// Stand-in for Vostok.ClusterClient.Core.Topology, .Ordering (+ Storage, Weighed, Weighed.Adaptive), .Retry, .Transforms, .Modules, .Misc.
using System.Collections.Concurrent;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Ordering.Storage;
using Vostok.Clusterclient.Core.Strategies;
using Vostok.Logging.Abstractions;

namespace Vostok.Clusterclient.Core.Topology
{
    public interface IClusterProvider
    {
        IList<Uri> GetCluster();
    }

    public class FixedClusterProvider : IClusterProvider
    {
        private readonly IList<Uri> replicas;

        public FixedClusterProvider(params Uri[] replicas) => this.replicas = replicas.ToList();

        public FixedClusterProvider(IEnumerable<Uri> replicas) => this.replicas = replicas.ToList();

        public FixedClusterProvider(params string[] replicas) => this.replicas = replicas.Select(r => new Uri(r, UriKind.Absolute)).ToList();

        public IList<Uri> GetCluster() => replicas;
    }

    public class AdHocClusterProvider : IClusterProvider
    {
        private readonly Func<IList<Uri>> provider;

        public AdHocClusterProvider(Func<IList<Uri>> provider) => this.provider = provider;

        public IList<Uri> GetCluster() => provider();
    }
}

namespace Vostok.Clusterclient.Core.Ordering.Storage
{
    public enum ReplicaStorageScope
    {
        /// <summary>One storage shared by every client in the process.</summary>
        Global,

        /// <summary>A storage of this client only.</summary>
        Process
    }

    public interface IReplicaStorageProvider
    {
        ConcurrentDictionary<Uri, TValue> Obtain<TValue>(string? storageKey = null);
    }

    public class ReplicaStorageProvider : IReplicaStorageProvider
    {
        private static readonly ConcurrentDictionary<(Type, string), object> GlobalStorages = new();
        private readonly ConcurrentDictionary<(Type, string), object> ownStorages = new();
        private readonly ReplicaStorageScope scope;
        private readonly string serviceName;

        public ReplicaStorageProvider(ReplicaStorageScope scope, string? serviceName)
        {
            this.scope = scope;
            this.serviceName = serviceName ?? string.Empty;
        }

        public ConcurrentDictionary<Uri, TValue> Obtain<TValue>(string? storageKey = null)
        {
            var storages = scope == ReplicaStorageScope.Global ? GlobalStorages : ownStorages;
            return (ConcurrentDictionary<Uri, TValue>)storages.GetOrAdd((typeof(TValue), serviceName + "/" + storageKey), _ => new ConcurrentDictionary<Uri, TValue>());
        }
    }
}

namespace Vostok.Clusterclient.Core.Ordering
{
    public interface IReplicaOrdering
    {
        IEnumerable<Uri> Order(IList<Uri> replicas, IReplicaStorageProvider storageProvider, Request request, RequestParameters parameters);

        void Learn(ReplicaResult result, IReplicaStorageProvider storageProvider);
    }

    /// <summary>Keeps the replicas in the order the cluster provider gives.</summary>
    public class AsIsReplicaOrdering : IReplicaOrdering
    {
        public IEnumerable<Uri> Order(IList<Uri> replicas, IReplicaStorageProvider storageProvider, Request request, RequestParameters parameters) => replicas;

        public void Learn(ReplicaResult result, IReplicaStorageProvider storageProvider)
        {
        }
    }

    public class RandomReplicaOrdering : IReplicaOrdering
    {
        public IEnumerable<Uri> Order(IList<Uri> replicas, IReplicaStorageProvider storageProvider, Request request, RequestParameters parameters) =>
            replicas.OrderBy(_ => Random.Shared.Next()).ToList();

        public void Learn(ReplicaResult result, IReplicaStorageProvider storageProvider)
        {
        }
    }
}

namespace Vostok.Clusterclient.Core.Ordering.Weighed
{
    public interface IReplicaWeightModifier
    {
        void Modify(Uri replica, IList<Uri> allReplicas, IReplicaStorageProvider storageProvider, Request request, RequestParameters parameters, ref double weight);

        void Learn(ReplicaResult result, IReplicaStorageProvider storageProvider);
    }

    public interface IWeighedReplicaOrderingBuilder
    {
        string? ServiceName { get; }
        ILog Log { get; }

        void AddModifier(IReplicaWeightModifier modifier);
    }

    internal class WeighedReplicaOrderingBuilder : IWeighedReplicaOrderingBuilder
    {
        public WeighedReplicaOrderingBuilder(string? serviceName, ILog log)
        {
            ServiceName = serviceName;
            Log = log;
        }

        public string? ServiceName { get; }
        public ILog Log { get; }
        public List<IReplicaWeightModifier> Modifiers { get; } = new();

        public void AddModifier(IReplicaWeightModifier modifier) => Modifiers.Add(modifier);

        public WeighedReplicaOrdering Build() => new(Modifiers);
    }

    /// <summary>Random order in which a replica of greater weight tends to come earlier; weights start at 1 and pass through the modifiers.</summary>
    public class WeighedReplicaOrdering : IReplicaOrdering
    {
        private readonly IList<IReplicaWeightModifier> modifiers;

        public WeighedReplicaOrdering(IList<IReplicaWeightModifier> modifiers) => this.modifiers = modifiers;

        public IEnumerable<Uri> Order(IList<Uri> replicas, IReplicaStorageProvider storageProvider, Request request, RequestParameters parameters)
        {
            var keyed = new List<(Uri Replica, double Key)>();
            foreach (var replica in replicas)
            {
                var weight = 1.0;
                foreach (var modifier in modifiers)
                    modifier.Modify(replica, replicas, storageProvider, request, parameters, ref weight);
                weight = Math.Max(weight, 1e-9);
                keyed.Add((replica, Math.Pow(Random.Shared.NextDouble(), 1 / weight)));
            }

            return keyed.OrderByDescending(k => k.Key).Select(k => k.Replica).ToList();
        }

        public void Learn(ReplicaResult result, IReplicaStorageProvider storageProvider)
        {
            foreach (var modifier in modifiers)
                modifier.Learn(result, storageProvider);
        }
    }

    public static class WeighedReplicaOrderingBuilderExtensions
    {
        public static void AddAdaptiveHealthModifierWithLinearDecay(this IWeighedReplicaOrderingBuilder builder, TimeSpan decayDuration, double upMultiplier = 1.5, double downMultiplier = 0.5, double minimumHealthValue = 0.001) =>
            builder.AddModifier(new Adaptive.AdaptiveHealthModifier(decayDuration, upMultiplier, downMultiplier, minimumHealthValue));
    }
}

namespace Vostok.Clusterclient.Core.Ordering.Weighed.Adaptive
{
    /// <summary>
    /// Health of each replica in [minimum, 1]: multiplied up on an accepted answer, down on a rejected one,
    /// and drifting back to 1 linearly over the decay duration since the last fall. Weight is multiplied by health.
    /// </summary>
    public class AdaptiveHealthModifier : IReplicaWeightModifier
    {
        private readonly TimeSpan decayDuration;
        private readonly double upMultiplier;
        private readonly double downMultiplier;
        private readonly double minimumHealth;

        public AdaptiveHealthModifier(TimeSpan decayDuration, double upMultiplier, double downMultiplier, double minimumHealth)
        {
            this.decayDuration = decayDuration;
            this.upMultiplier = upMultiplier;
            this.downMultiplier = downMultiplier;
            this.minimumHealth = minimumHealth;
        }

        public void Modify(Uri replica, IList<Uri> allReplicas, IReplicaStorageProvider storageProvider, Request request, RequestParameters parameters, ref double weight)
        {
            if (storageProvider.Obtain<Health>(nameof(AdaptiveHealthModifier)).TryGetValue(replica, out var health))
                weight *= Current(health);
        }

        public void Learn(ReplicaResult result, IReplicaStorageProvider storageProvider)
        {
            if (result.Verdict == ResponseVerdict.DontKnow)
                return;
            storageProvider.Obtain<Health>(nameof(AdaptiveHealthModifier)).AddOrUpdate(
                result.Replica,
                _ => Next(new Health(1, DateTime.UtcNow), result.Verdict),
                (_, old) => Next(old, result.Verdict));
        }

        private Health Next(Health old, ResponseVerdict verdict) =>
            verdict == ResponseVerdict.Accept
                ? new Health(Math.Min(1, Current(old) * upMultiplier), old.LastFall)
                : new Health(Math.Max(minimumHealth, Current(old) * downMultiplier), DateTime.UtcNow);

        private double Current(Health health)
        {
            var elapsed = (DateTime.UtcNow - health.LastFall).TotalMilliseconds / Math.Max(1, decayDuration.TotalMilliseconds);
            return Math.Min(1, health.Value + (1 - health.Value) * Math.Max(0, elapsed));
        }

        private record Health(double Value, DateTime LastFall);
    }
}

namespace Vostok.Clusterclient.Core.Retry
{
    public interface IRetryPolicy
    {
        bool NeedToRetry(Request request, RequestParameters parameters, IList<ReplicaResult> results);
    }

    public class AdHocRetryPolicy : IRetryPolicy
    {
        private readonly Func<Request, RequestParameters, IList<ReplicaResult>, bool> criterion;

        public AdHocRetryPolicy(Func<Request, RequestParameters, IList<ReplicaResult>, bool> criterion) => this.criterion = criterion;

        public bool NeedToRetry(Request request, RequestParameters parameters, IList<ReplicaResult> results) => criterion(request, parameters, results);
    }

    public class NeverRetryPolicy : IRetryPolicy
    {
        public bool NeedToRetry(Request request, RequestParameters parameters, IList<ReplicaResult> results) => false;
    }

    public interface IRetryStrategy
    {
        int AttemptsCount { get; }

        TimeSpan GetRetryDelay(int attemptsUsed);
    }

    public class ImmediateRetryStrategy : IRetryStrategy
    {
        public ImmediateRetryStrategy(int attemptsCount) => AttemptsCount = attemptsCount;

        public int AttemptsCount { get; }

        public TimeSpan GetRetryDelay(int attemptsUsed) => TimeSpan.Zero;
    }
}

namespace Vostok.Clusterclient.Core.Transforms
{
    public interface IRequestTransformMetadata
    {
    }

    public interface IRequestTransform : IRequestTransformMetadata
    {
        Request Transform(Request request);
    }

    public interface IAsyncRequestTransform : IRequestTransformMetadata
    {
        Task<Request> TransformAsync(Request request);
    }

    public class AdHocRequestTransform : IRequestTransform
    {
        private readonly Func<Request, Request> transform;

        public AdHocRequestTransform(Func<Request, Request> transform) => this.transform = transform;

        public Request Transform(Request request) => transform(request);
    }
}

namespace Vostok.Clusterclient.Core.Modules
{
    public interface IRequestContext
    {
        Request Request { get; set; }
        RequestParameters Parameters { get; set; }
        IRequestTimeBudget Budget { get; }
        ILog Log { get; }
        CancellationToken CancellationToken { get; }
        string? ClientApplicationName { get; }
    }

    public interface IRequestModule
    {
        Task<ClusterResult> ExecuteAsync(IRequestContext context, Func<IRequestContext, Task<ClusterResult>> next);
    }

    /// <summary>The stages of the request pipeline, in the order they run.</summary>
    public enum RequestModule
    {
        Logging,
        RequestTransformation,
        Throttling,
        Execution
    }

    public enum ModulePosition
    {
        Before,
        After
    }
}

namespace Vostok.Clusterclient.Core.Misc
{
    public enum LoggingMode
    {
        Detailed,
        SingleShortMessage,
        SingleVerboseMessage
    }

    public class LoggingOptions
    {
        public LoggingMode LoggingMode { get; set; } = LoggingMode.Detailed;
        public bool LogRequestDetails { get; set; } = true;
        public bool LogResultDetails { get; set; } = true;
        public bool LogReplicaRequests { get; set; } = true;
        public bool LogReplicaResults { get; set; } = true;
    }
}
