/*
 * Returns the external URL base by reading ExternalUrlConfig from the configuration provider on
 * every call, without caching the value.
 */
using Vostok.Configuration.Abstractions;

namespace Drive2.Client
{
    internal class ClusterConfigExternalUrlBaseProvider : IExternalUrlBaseProvider
    {
        private readonly IConfigurationProvider configurationProvider;

        public ClusterConfigExternalUrlBaseProvider(IConfigurationProvider configurationProvider)
        {
            this.configurationProvider = configurationProvider;
        }

        public string GetUrlString()
        {
            return configurationProvider.Get<ExternalUrlConfig>().ExternalUrlBase;
        }
    }
}
