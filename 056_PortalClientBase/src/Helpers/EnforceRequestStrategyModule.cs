/*
 * A request pipeline module that forces one fixed request strategy onto every request passing
 * through it, replacing whatever strategy the context's parameters held, and then hands control to
 * the next module.
 */
using System;
using System.Threading.Tasks;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Modules;
using Vostok.Clusterclient.Core.Strategies;

namespace Portal.Client.Base.Helpers
{
    internal class EnforceRequestStrategyModule : IRequestModule
    {
        private readonly IRequestStrategy requestStrategy;

        public EnforceRequestStrategyModule(IRequestStrategy requestStrategy)
        {
            this.requestStrategy = requestStrategy;
        }

        public async Task<ClusterResult> ExecuteAsync(IRequestContext context, 
            Func<IRequestContext, Task<ClusterResult>> next)
        {
            // The strategy is swapped in before next runs, so downstream modules see it.
            context.Parameters = context.Parameters.WithStrategy(requestStrategy);
            return await next(context).ConfigureAwait(false);
        }
    }
}
