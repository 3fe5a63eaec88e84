/*
 * Declares asynchronous resolution of an API key and of a client, using fully qualified
 * Portal.ApiKeys types and an optional timeout.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.PortalClient.Core;
using Portal.Common;

namespace Portal.ClientEx.ApiKeys.Core {
	public interface ICoreApiKeyClient {
		Task<OperationResult<Portal.ApiKeys.ResolvedApiKey>> ResolveApiKeyAsync(Portal.ApiKeys.ResolveKeyRequestV2 request, TimeSpan? timeout = null);
		Task<OperationResult<Portal.ApiKeys.ClientInfo>> ResolveClientAsync(Portal.ApiKeys.ResolveClientRequest request, TimeSpan? timeout = null);
	}
}
