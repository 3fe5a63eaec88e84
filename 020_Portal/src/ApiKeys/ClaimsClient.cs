/*
 * Sends claim management requests to the ApiKeyResolver service. ClaimsRequestFactory builds each
 * request with the settings' auth provider, and one ClusterClientRequestSender sends it and turns
 * the response into an OperationResult. Create, patch and delete use the Sequential2 strategy,
 * while get and search use Forking2.
 */
using System;
using System.Threading.Tasks;
using Vostok.Logging.Abstractions;
using Portal.ApiKeys.Responses;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;

namespace Portal.ApiKeys
{
    internal class ClaimsClient : IClaimsClient
    {
        private readonly ILog log;
        private readonly IClusterClientRequestSender sender;
        private readonly ClaimsRequestFactory factory;

        public ClaimsClient(Common.ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new ClaimsRequestFactory(settings.AuthProvider);
            // The sender is held through the IClusterClientRequestSender interface but is set up
            // like the other management clients, with the ApiKeyResolver response handler and the
            // settings' default timeout. Its cluster client setup stays null when
            // UnderlyingClientSettings is null.
            sender = new ClusterClientRequestSender(clusterClientFactory, 
                Common.ServiceResponseHandlerFactory.HandlerFor(Common.ServiceType.ApiKeyResolver),
                settings.DefaultTimeout, 
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        public Task<Common.OperationResult> CreateAsync(CreateClaimRequest request, TimeSpan? timeout = null)
            => sender.SendAsync(factory.CreateRequest(request), Common.RequestStrategy.Sequential2, log, timeout);

        public Task<Common.OperationResult> PatchAsync(PatchClaimRequest request, TimeSpan? timeout = null)
            => sender.SendAsync(factory.PatchRequest(request), Common.RequestStrategy.Sequential2, log, timeout);

        /// <summary>
        /// The claim is identified by the bare string alone.
        /// </summary>
        public Task<Common.OperationResult> DeleteAsync(string claim, TimeSpan? timeout = null)
            => sender.SendAsync(factory.DeleteRequest(claim), Common.RequestStrategy.Sequential2, log, timeout);

        public Task<Common.OperationResult<ClaimDto>> GetAsync(string claim, TimeSpan? timeout = null)
            => sender.SendAsync<ClaimDto>(factory.GetRequest(claim), Common.RequestStrategy.Forking2, log, timeout);

        public Task<Common.OperationResult<SearchResponse<ClaimDto>>> SearchAsync(SearchClaimsRequest request, TimeSpan? timeout = null)
            => sender.SendAsync<SearchResponse<ClaimDto>>(factory.SearchRequest(request), Common.RequestStrategy.Forking2, log, timeout);
    }
}
