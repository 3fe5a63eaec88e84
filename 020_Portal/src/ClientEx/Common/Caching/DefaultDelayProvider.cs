/*
 * Implements the delay abstraction with Task.Delay, so cancelling the token ends the wait with a
 * cancelled task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Portal.ClientEx.Common.Caching
{
    internal class DefaultDelayProvider : IDelayProvider
    {
        public Task Delay(TimeSpan duration, CancellationToken cancellationToken) =>
            Task.Delay(duration, cancellationToken);
    }
}
