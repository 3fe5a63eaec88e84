/*
 * Holds shared Vostok request strategies. They either make sequential attempts with equal time
 * shares or fork to parallel replicas after equal or fixed delays.
 */
using System;
using Vostok.Clusterclient.Core.Strategies;
using Vostok.Clusterclient.Core.Strategies.DelayProviders;
using Vostok.Clusterclient.Core.Strategies.TimeoutProviders;

namespace Portal.Common
{
    internal static class RequestStrategy
    {
        public static readonly IRequestStrategy Sequential1 = new SequentialRequestStrategy(new EqualTimeoutsProvider(1));
        /// <summary>
        /// The timeout budget is split into two equal shares for the first attempts, so a 6 s
        /// budget gives 3 s to each.
        /// </summary>
        public static readonly IRequestStrategy Sequential2 = new SequentialRequestStrategy(new EqualTimeoutsProvider(2));
        public static readonly IRequestStrategy Forking2 = new ForkingRequestStrategy(new EqualDelaysProvider(3), 2);
        public static readonly IRequestStrategy Forking3 = new ForkingRequestStrategy(new EqualDelaysProvider(3), 3);
        public static readonly IRequestStrategy MinimalTimeFirstFireForking3 = new ForkingRequestStrategy(new FixedThenEqualDelaysProvider(3, TimeSpan.FromMilliseconds(500)), 3);
    }
}
