/*
 * A request module that puts a fixed strategy into each request's parameters and then passes the
 * context down the pipeline.
 */
using System;
using System.Threading.Tasks;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Modules;
using Vostok.Clusterclient.Core.Strategies;

namespace Portal.ClientEx.Common.ClusterClient
{
    internal class EnforceRequestStrategyModule : IRequestModule
    {
        private readonly IRequestStrategy requestStrategy;

        public EnforceRequestStrategyModule(IRequestStrategy requestStrategy)
        {
            this.requestStrategy = requestStrategy;
        }

        public async Task<ClusterResult> ExecuteAsync(IRequestContext context, Func<IRequestContext, Task<ClusterResult>> next)
        {
            // Replaces whatever strategy the caller supplied, so every request through this module
            // uses the configured one.
            context.Parameters = context.Parameters.WithStrategy(requestStrategy);
            
            return await next(context).ConfigureAwait(false);
        }
    }
}
