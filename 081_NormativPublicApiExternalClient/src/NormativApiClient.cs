/*
 * Public entry point: passes the given log and settings into an ExternalClientSource and hands it
 * to the NormativApiClientCore base.
 */
using Normativ.PublicApi.Client.Core;
using Normativ.PublicApi.Client.Core.CoreClient;
using Vostok.Logging.Abstractions;

namespace Normativ.PublicApi.ExternalClient
{
    public class NormativApiClient : NormativApiClientCore, INormativApiClient
    {
        public NormativApiClient(ILog log, NormativApiClientSettings settings)
            : base(new ExternalClientSource(log, settings))
        {
        }
    }
}
