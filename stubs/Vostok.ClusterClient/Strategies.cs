// Stand-in for Vostok.ClusterClient.Core.Strategies (+ TimeoutProviders, DelayProviders): how a request is spread over replicas.
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Strategies.DelayProviders;
using Vostok.Clusterclient.Core.Strategies.TimeoutProviders;

namespace Vostok.Clusterclient.Core.Strategies
{
    /// <summary>Sends one attempt to one replica and judges its response.</summary>
    public interface IRequestSender
    {
        Task<ReplicaResult> SendToReplicaAsync(Uri replica, Request request, TimeSpan timeout, CancellationToken cancellationToken);
    }

    public interface IRequestTimeBudget
    {
        TimeSpan Total { get; }
        TimeSpan Remaining { get; }
        bool HasExpired { get; }
    }

    public interface IRequestStrategy
    {
        /// <summary>Sends to the ordered replicas until one answer is accepted; results are added as they come.</summary>
        Task SendAsync(Request request, RequestParameters parameters, IRequestSender sender, IRequestTimeBudget budget, IEnumerable<Uri> replicas, int replicasCount, CancellationToken cancellationToken);
    }

    public class SingleReplicaRequestStrategy : IRequestStrategy
    {
        public Task SendAsync(Request request, RequestParameters parameters, IRequestSender sender, IRequestTimeBudget budget, IEnumerable<Uri> replicas, int replicasCount, CancellationToken cancellationToken) =>
            sender.SendToReplicaAsync(replicas.First(), request, budget.Remaining, cancellationToken);

        public override string ToString() => "SingleReplica";
    }

    public class SequentialRequestStrategy : IRequestStrategy
    {
        private readonly ISequentialTimeoutsProvider timeoutsProvider;

        public SequentialRequestStrategy(ISequentialTimeoutsProvider timeoutsProvider) => this.timeoutsProvider = timeoutsProvider;

        public async Task SendAsync(Request request, RequestParameters parameters, IRequestSender sender, IRequestTimeBudget budget, IEnumerable<Uri> replicas, int replicasCount, CancellationToken cancellationToken)
        {
            var index = 0;
            foreach (var replica in replicas)
            {
                if (budget.HasExpired || cancellationToken.IsCancellationRequested)
                    break;
                var timeout = TimeSpanMin(timeoutsProvider.GetTimeout(request, budget, index++, replicasCount), budget.Remaining);
                var result = await sender.SendToReplicaAsync(replica, request, timeout, cancellationToken).ConfigureAwait(false);
                if (result.Verdict == ResponseVerdict.Accept)
                    break;
            }
        }

        private static TimeSpan TimeSpanMin(TimeSpan a, TimeSpan b) => a < b ? a : b;

        public override string ToString() => $"Sequential({timeoutsProvider})";
    }

    /// <summary>Starts with one replica and adds another (up to the parallelism) each time the fork delay passes without an accepted answer.</summary>
    public class ForkingRequestStrategy : IRequestStrategy
    {
        private readonly IForkingDelaysProvider delaysProvider;
        private readonly int maximumParallelism;

        public ForkingRequestStrategy(IForkingDelaysProvider delaysProvider, int maximumParallelism)
        {
            if (maximumParallelism <= 0)
                throw new ArgumentOutOfRangeException(nameof(maximumParallelism));
            this.delaysProvider = delaysProvider;
            this.maximumParallelism = maximumParallelism;
        }

        public async Task SendAsync(Request request, RequestParameters parameters, IRequestSender sender, IRequestTimeBudget budget, IEnumerable<Uri> replicas, int replicasCount, CancellationToken cancellationToken)
        {
            using var forkCancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            var pending = new List<Task<ReplicaResult>>();
            using var enumerator = replicas.GetEnumerator();
            var started = 0;

            bool StartNext()
            {
                if (!enumerator.MoveNext())
                    return false;
                pending.Add(sender.SendToReplicaAsync(enumerator.Current, request, budget.Remaining, forkCancellation.Token));
                started++;
                return true;
            }

            StartNext();
            while (pending.Count > 0 && !budget.HasExpired)
            {
                Task? forkTimer = null;
                if (pending.Count < maximumParallelism && started < replicasCount)
                {
                    var delay = delaysProvider.GetForkingDelay(request, budget, started, replicasCount);
                    if (delay.HasValue)
                        forkTimer = Task.Delay(delay.Value < budget.Remaining ? delay.Value : budget.Remaining, forkCancellation.Token);
                }

                var waitFor = forkTimer == null ? pending.Cast<Task>().ToList() : pending.Cast<Task>().Append(forkTimer).ToList();
                var completed = await Task.WhenAny(waitFor).ConfigureAwait(false);
                if (completed == forkTimer)
                {
                    StartNext();
                    continue;
                }

                var finished = (Task<ReplicaResult>)completed;
                pending.Remove(finished);
                if (finished.Result.Verdict == ResponseVerdict.Accept)
                {
                    forkCancellation.Cancel();
                    return;
                }

                if (pending.Count < maximumParallelism)
                    StartNext();
            }
        }

        public override string ToString() => $"Forking({delaysProvider}, {maximumParallelism})";
    }

    /// <summary>Sends to several replicas at once and stops at the first accepted answer.</summary>
    public class ParallelRequestStrategy : IRequestStrategy
    {
        private readonly int parallelismLevel;

        public ParallelRequestStrategy(int parallelismLevel) => this.parallelismLevel = parallelismLevel;

        public Task SendAsync(Request request, RequestParameters parameters, IRequestSender sender, IRequestTimeBudget budget, IEnumerable<Uri> replicas, int replicasCount, CancellationToken cancellationToken) =>
            new ForkingRequestStrategy(new EqualDelaysProvider(1, TimeSpan.Zero), parallelismLevel).SendAsync(request, parameters, sender, budget, replicas, replicasCount, cancellationToken);
    }

    public static class Strategy
    {
        public static readonly IRequestStrategy SingleReplica = new SingleReplicaRequestStrategy();
        public static readonly IRequestStrategy Sequential1 = new SequentialRequestStrategy(new EqualTimeoutsProvider(1));
        public static readonly IRequestStrategy Sequential2 = new SequentialRequestStrategy(new EqualTimeoutsProvider(2));
        public static readonly IRequestStrategy Sequential3 = new SequentialRequestStrategy(new EqualTimeoutsProvider(3));
        public static readonly IRequestStrategy Forking2 = new ForkingRequestStrategy(new EqualDelaysProvider(2), 2);
        public static readonly IRequestStrategy Forking3 = new ForkingRequestStrategy(new EqualDelaysProvider(3), 3);
        public static readonly IRequestStrategy Parallel2 = new ParallelRequestStrategy(2);
        public static readonly IRequestStrategy Parallel3 = new ParallelRequestStrategy(3);
    }
}

namespace Vostok.Clusterclient.Core.Strategies.TimeoutProviders
{
    public interface ISequentialTimeoutsProvider
    {
        TimeSpan GetTimeout(Request request, IRequestTimeBudget budget, int currentReplicaIndex, int totalReplicas);
    }

    /// <summary>Splits the remaining budget equally among the next <c>division</c> attempts; the last attempt gets all that is left.</summary>
    public class EqualTimeoutsProvider : ISequentialTimeoutsProvider
    {
        private readonly int division;

        public EqualTimeoutsProvider(int division)
        {
            if (division <= 0)
                throw new ArgumentOutOfRangeException(nameof(division));
            this.division = division;
        }

        public TimeSpan GetTimeout(Request request, IRequestTimeBudget budget, int currentReplicaIndex, int totalReplicas)
        {
            var partsLeft = Math.Min(division, totalReplicas) - currentReplicaIndex;
            return partsLeft <= 1 ? budget.Remaining : TimeSpan.FromTicks(budget.Remaining.Ticks / partsLeft);
        }

        public override string ToString() => $"equal-{division}";
    }
}

namespace Vostok.Clusterclient.Core.Strategies.DelayProviders
{
    public interface IForkingDelaysProvider
    {
        /// <summary>The wait before the next fork, or null for no more forks.</summary>
        TimeSpan? GetForkingDelay(Request request, IRequestTimeBudget budget, int currentReplicaIndex, int totalReplicas);
    }

    /// <summary>Forks each time another 1/division of the whole budget has passed.</summary>
    public class EqualDelaysProvider : IForkingDelaysProvider
    {
        private readonly int division;
        private readonly TimeSpan? fixedDelay;

        public EqualDelaysProvider(int division) : this(division, null)
        {
        }

        internal EqualDelaysProvider(int division, TimeSpan? fixedDelay)
        {
            if (division <= 0)
                throw new ArgumentOutOfRangeException(nameof(division));
            this.division = division;
            this.fixedDelay = fixedDelay;
        }

        public TimeSpan? GetForkingDelay(Request request, IRequestTimeBudget budget, int currentReplicaIndex, int totalReplicas) =>
            fixedDelay ?? TimeSpan.FromTicks(budget.Total.Ticks / Math.Max(1, Math.Min(division, totalReplicas)));

        public override string ToString() => $"equal-{division}";
    }

    /// <summary>The first fork after a fixed delay, later ones as in <see cref="EqualDelaysProvider"/>.</summary>
    public class FixedThenEqualDelaysProvider : IForkingDelaysProvider
    {
        private readonly EqualDelaysProvider equal;
        private readonly TimeSpan firstDelay;

        public FixedThenEqualDelaysProvider(int division, TimeSpan firstDelay)
        {
            equal = new EqualDelaysProvider(division);
            this.firstDelay = firstDelay;
        }

        public TimeSpan? GetForkingDelay(Request request, IRequestTimeBudget budget, int currentReplicaIndex, int totalReplicas) =>
            currentReplicaIndex <= 1 ? firstDelay : equal.GetForkingDelay(request, budget, currentReplicaIndex, totalReplicas);

        public override string ToString() => $"fixed-{firstDelay.TotalMilliseconds}ms-then-{equal}";
    }
}
